// Stand-in for the copy of MiniJSON that ships inside the deltaDNA SDK (DeltaDNA.MiniJSON.Json): it writes
// through the MiniJSON stand-in.
namespace DeltaDNA.MiniJSON
{
    public static class Json
    {
        public static string Serialize(object obj) { return global::MiniJSON.Json.Serialize(obj); }
    }
}
