/*
 * Parses flag text, accepting whatever bool.Parse takes plus the digits 1 and 0.
 */
using UnityEngine;

namespace Drama
{
	public static class DataParser
	{
		public static bool ParseBoolean( string data )
		{
			bool ret=false;
			try
			{
				ret = bool.Parse( data );
			}
			catch(System.FormatException)
			{
				// Non-numeric text throws from int.Parse here; any other integer, such as 2,
				// rethrows the original FormatException.
				int i = int.Parse( data );
				if( 1 == i )
				{
					ret = true;
				}
				else if( 0 == i )
				{
					ret = false;
				}
				else
				{
					throw;
				}
			}
			return ret;
		}
	}
}
