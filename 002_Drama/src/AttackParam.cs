/// <summary>
/// Attack values of a battle object, worked out before each attack.
/// </summary>
[System.Serializable]
public class AttackParam
{
	public float power;	// base power
	public float bonus;	// rate

	public void Init()
	{
		power = 0f;
		bonus = 1f;
	}
}
