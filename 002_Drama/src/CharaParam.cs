/// <summary>
/// Battle values of a character.
/// </summary>
[System.Serializable]
public class CharaParam
{
	public int hp;
	public int max_hp;
	public int atk;
	public int ship_atk_power;
	public int ship_atk_speed;

	public void Init()
	{
		hp = 0; max_hp = 0; atk = 0; ship_atk_power = 0; ship_atk_speed = 0;
	}
}
