/*
 * Declares BuildInfo as a singleton type with no members of its own.
 */
using Json = Valletor.Misc.SimpleJson;


public class BuildInfo : SingletonBase<BuildInfo>
{
}
