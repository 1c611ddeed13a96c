//------------------------------------------------------------------------
//	ComposeSelectMode.cs
//------------------------------------------------------------------------
//	23-Sun Mar 08 23:43:42 JST 2015
//------------------------------------------------------------------------

public enum ComposeSelectMode
{
    /// <summary>
    /// Base has the value 0, so an unset ComposeSelectMode field or default(ComposeSelectMode)
    /// starts as Base.
    /// </summary>
    Base,
    Material,
    HeroInfo,
}
