/*
 * Simulation limits and timings as public static fields; since they are neither const nor
 * readonly, any code can reassign them.
 */
using UnityEngine;

public class SimDef
{
	public static int SIM_CHARA_MAX = 30; // カーソル用乗組員
	public static int SIM_BUILDING_MAX = 5; // 建造中
	public static int SIM_SHIP_MAX = 40; // 出来上がった艦
	public static int SIM_BTL_FLEET_MAX = 10; // バトル艦隊数
	public static int SIM_CARPENTERS_MAX = 5; // 建造中

	public static float SIM_COLLECT_RESOURCE_TIME = 3.0f; // 資材収集中の演出時間

	public static int SIM_ICON_COUNT_MAX = 7; // 資材アイコンの個数

	public static int SIM_COLLECT_ICON_UP_COUNT = 10; // 資材アイコンがから上にあがるまでのカウント

	public static int SIM_ARROW_SIZE = 3;
	public static int SHIP_LEVEL_MAX = 10;
	public static int SHIP_OBJECT_ADD_SIZE = 3;
	public static int RESOURCE_LIMIT_TEST = 1000000;

	/// <summary>
	/// Copies BtlDef's value once, when this class is initialized.
	/// </summary>
	public static int SHIP_OBJ_MAX = BtlDef.SHIP_OBJ_MAX;
}
