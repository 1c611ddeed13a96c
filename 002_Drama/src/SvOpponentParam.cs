/// <summary>
/// Holds an opponent's user id, name, level, gold and food.
/// </summary>
public class SvOpponentParam
{
	public int				user_id;
	public string			user_name;
	public int				level;
	public int				gold;
	public int				food;
}
