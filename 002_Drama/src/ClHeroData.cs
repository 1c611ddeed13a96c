/// <summary>
/// Table record of a hero (ClHeroData.txt).
/// </summary>
public class ClHeroData : BinaryData
{
	public int character_id;
	public int unit_type;	// ClUnitTypeData id
	public string mdl_name;
	public string buki_r_mdl_id;	// right weapon model, "none" = none
	public string buki_l_mdl_id;
	public float scale;
	public int poster_get_method1;	// text uid of how its wanted poster is won, 0 = hidden
	public int poster_get_method2;	// text uid after poster_get_method_change_date
	public string poster_get_method_change_date;	// date the second text applies from, "" = never
}
