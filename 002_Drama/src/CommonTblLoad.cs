/*
 * Maps each table shared by all scenes to its record type for the DataTableLoader base; unlike the
 * battle loader, it publishes no static instance.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The record tables every scene uses, loaded once the common content is in.
/// </summary>
public class CommonTblLoad : DataTableLoader
{
	/// <summary>
	/// Built once and shared by every instance, so all of them see the same dictionary object.
	/// </summary>
	private static readonly Dictionary<string, Type> s_define = new Dictionary<string, Type>
	{
		{ "UIDialogData", typeof(UIDialogData) },
		{ "CharacterData", typeof(CharacterData) },
		{ "VoiceData", typeof(VoiceData) },
		{ "ClItemData", typeof(ClItemData) },
		{ "ClCrewData", typeof(ClCrewData) },
		{ "CrewVisualData", typeof(CrewVisualData) },
		{ "ClLandmarkData", typeof(ClLandmarkData) },
		{ "ClLandmarkLevelData", typeof(ClLandmarkLevelData) },
		{ "MapArea", typeof(MapArea) },
		{ "MapSeries", typeof(MapSeries) },
		{ "HelpExplainTex", typeof(HelpExplainTex) },
		{ "ClShipData", typeof(ClShipData) },
		{ "ClShipLevelData", typeof(ClShipLevelData) },
		{ "ClShipObjectData", typeof(ClShipObjectData) },
		{ "ClShipObjectLevelData", typeof(ClShipObjectLevelData) },
		{ "ClHeroData", typeof(ClHeroData) },
		{ "ClHeroSkillData", typeof(ClHeroSkillData) },
		{ "ClUnitTypeData", typeof(ClUnitTypeData) },
		{ "ColorTypeData", typeof(ColorTypeData) },
		{ "ShipObjectWeaponData", typeof(ShipObjectWeaponData) },
	};

	/// <summary>
	/// Returns the shared dictionary itself, not a copy.
	/// </summary>
	public override Dictionary<string, Type> DataDefine { get { return s_define; } }
}
