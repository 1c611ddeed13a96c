/// <summary>
/// Table record of a colour (ColorTypeData.txt, id = ColorTypeDef): damage and heal rates against
/// each colour.
/// </summary>
public class ColorTypeData : BinaryData
{
	public float[] attack_power = new float[0];	// rate against each ColorTypeDef
	public float[] recovery_power = new float[0];
	public string hero_icon_frame_name;	// icon frames and level decoration of the colour
	public string ship_icon_frame_name;
	public string level_deco_tex_name;
}
