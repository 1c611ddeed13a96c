using System;
using System.Collections.Generic;

namespace BitEnumExtension
{
	/// <summary>
	/// Helpers for [Flags] enums.
	/// </summary>
	public static class BitEnum
	{
		/// <summary>
		/// The single-bit members set in value, lowest bit first (e.g. VOICE | TEX_CHARA gives
		/// TEX_CHARA, VOICE); members of zero or of several bits are left out.
		/// </summary>
		public static T[] ToEnumArray<T>(this T value) where T : struct, IConvertible
		{
			ulong bits = Convert.ToUInt64(value);
			List<T> result = new List<T>();
			foreach (T member in Enum.GetValues(typeof(T)))
			{
				ulong bit = Convert.ToUInt64(member);
				if (bit != 0 && (bit & (bit - 1)) == 0 && (bits & bit) != 0 && !result.Contains(member))
				{
					result.Add(member);
				}
			}
			result.Sort((a, b) => Convert.ToUInt64(a).CompareTo(Convert.ToUInt64(b)));
			return result.ToArray();
		}
	}
}
