/// <summary>
/// Resource icon over a collecting landmark; the lower-case name names the sprite
/// ("obj_resource_icon_gold"). NONE marks an icon that is not a resource icon.
/// </summary>
public enum SIM_RESOURCE_ICON_TYPE
{
	NONE,
	GOLD,
	FOOD,
	GEM,
}
