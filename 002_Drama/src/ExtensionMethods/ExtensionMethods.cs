using System.Collections.Generic;

namespace ExtensionMethods
{
	/// <summary>
	/// Null-safe emptiness checks on collections and strings.
	/// </summary>
	public static class CollectionExtensions
	{
		/// <summary>True when the collection (or string) exists and holds at least one element.</summary>
		public static bool IsAny<T>(this IEnumerable<T> source)
		{
			if (source == null)
			{
				return false;
			}
			using (IEnumerator<T> e = source.GetEnumerator())
			{
				return e.MoveNext();
			}
		}

		public static bool IsNullOrEmpty<T>(this IEnumerable<T> source)
		{
			return !source.IsAny();
		}

		public static bool IsNullOrEmpty(this string text)
		{
			return string.IsNullOrEmpty(text);
		}
	}
}
