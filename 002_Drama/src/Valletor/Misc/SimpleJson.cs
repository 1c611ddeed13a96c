using System.Collections.Generic;

namespace Valletor.Misc
{
	/// <summary>
	/// The game's small JSON helper; the files name it (as Json) and its object type only, so only the
	/// object type is here.
	/// </summary>
	public static class SimpleJson
	{
		/// <summary>A JSON object: member names to values.</summary>
		public class JsonObject : Dictionary<string, object>
		{
		}
	}
}
