using UnityEngine;

/// <summary>
/// A part of the battle UI (under BtlUI): BtlUI inits it once the battle is loaded and runs it
/// every battle frame.
/// </summary>
public class BtlUIComponent : MonoBehaviour
{
	public virtual void Init()
	{
	}

	public virtual void Exec()
	{
	}
}
