/// <summary>
/// Rates of an attacker against each kind of defender.
/// </summary>
[System.Serializable]
public class AttackPowerRate
{
	public float[] unit_type_rate;	// one per UNIT_TYPE
	public float ship_obj_rate;
	public float monster_rate;

	public void Init()
	{
		unit_type_rate = new float[(int)UNIT_TYPE.MAX];
		for (int i = 0; i < unit_type_rate.Length; ++i)
		{
			unit_type_rate[i] = 1f;
		}
		ship_obj_rate = 1f;
		monster_rate = 1f;
	}
}
