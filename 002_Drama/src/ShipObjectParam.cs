/// <summary>
/// Battle values of a ship facility.
/// </summary>
[System.Serializable]
public class ShipObjectParam
{
	public int hp;
	public int max_hp;
	public int atk;

	public void Init()
	{
		hp = 0;
		max_hp = 0;
		atk = 0;
	}
}
