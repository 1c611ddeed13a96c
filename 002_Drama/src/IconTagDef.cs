using System.Collections.Generic;

/// <summary>
/// Builds the inline icon tags of tagged labels ("&lt;icon=font_gold_icon_24&gt;") for item
/// categories and unit types, in the three font icon sizes.
/// </summary>
public static class IconTagDef
{
	/// <summary>
	/// Font icon names of the item categories that have one.
	/// </summary>
	private static readonly Dictionary<int, string> s_category_names = new Dictionary<int, string>()
	{
		{ 1,	"gold" },
		{ 2,	"food" },
		{ 3,	"gem" },
		{ 7,	"follower" },
		{ 10,	"pp" },
		{ 17,	"item_draught" },
		{ 18,	"item_tehai" },
		{ 19,	"stamina" },
		{ 26,	"item_gacha_ticket" },
		{ 27,	"decoration" },
	};

	public static string Get_20(int category)
	{
		return GetCategoryTag(category, 20);
	}

	public static string Get_24(int category)
	{
		return GetCategoryTag(category, 24);
	}

	public static string Get_32(int category)
	{
		return GetCategoryTag(category, 32);
	}

	/// <summary>
	/// Tag of a unit type's icon in the hero's colour, awakened or not.
	/// </summary>
	public static string Get_24(UNIT_TYPE unit_type, ColorTypeDef color, bool awoken)
	{
		string name = "unit_type_" + (int)unit_type + GetColorSuffix(color);
		if (awoken)
		{
			name += "_s";
		}
		return MakeTag(name, 24);
	}

	/// <summary>
	/// A category without a font icon gives an empty string.
	/// </summary>
	private static string GetCategoryTag(int category, int size)
	{
		string name;
		if (!s_category_names.TryGetValue(category, out name))
		{
			return string.Empty;
		}
		return MakeTag(name, size);
	}

	private static string MakeTag(string name, int size)
	{
		return "<icon=font_" + name + "_icon_" + size + ">";
	}

	private static string GetColorSuffix(ColorTypeDef color)
	{
		switch (color)
		{
		case ColorTypeDef.BLUE:		return "_b";
		case ColorTypeDef.GREEN:	return "_g";
		case ColorTypeDef.RED:		return "_r";
		case ColorTypeDef.WHITE:	return "_w";
		}
		return string.Empty;
	}
}
