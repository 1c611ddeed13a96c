using UnityEngine;

/// <summary>
/// The root that the makers' tool scenes (the ship editor) stand on when no StaticManager exists.
/// </summary>
public class SystemRoot : SingletonBase<SystemRoot>
{
}
