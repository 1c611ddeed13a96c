using System;
using System.Collections.Generic;

namespace LinqWrapper
{
	/// <summary>
	/// The query helpers of the files that open LinqWrapper instead of System.Linq; each does what the
	/// System.Linq method of the same name does.
	/// </summary>
	public static class Linq
	{
		public static IEnumerable<T> Where<T>(this IEnumerable<T> source, Func<T, bool> predicate)
		{
			return System.Linq.Enumerable.Where(source, predicate);
		}

		public static IEnumerable<T> OrderBy<T, TKey>(this IEnumerable<T> source, Func<T, TKey> key_selector)
		{
			return System.Linq.Enumerable.OrderBy(source, key_selector);
		}

		public static T First<T>(this IEnumerable<T> source)
		{
			return System.Linq.Enumerable.First(source);
		}

		public static T FirstOrDefault<T>(this IEnumerable<T> source, Func<T, bool> predicate)
		{
			return System.Linq.Enumerable.FirstOrDefault(source, predicate);
		}

		public static int Count<T>(this IEnumerable<T> source)
		{
			return System.Linq.Enumerable.Count(source);
		}

		public static List<T> ToList<T>(this IEnumerable<T> source)
		{
			return System.Linq.Enumerable.ToList(source);
		}

		public static T[] ToArray<T>(this IEnumerable<T> source)
		{
			return System.Linq.Enumerable.ToArray(source);
		}
	}
}
