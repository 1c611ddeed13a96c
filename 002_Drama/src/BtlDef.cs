using UnityEngine;

/// <summary>
/// Battle constants: frame timing, table sizes, physics and damage factors, asset paths and the
/// debug switches. FRAME_RATE, FRAME_TIME, GAME_SPEED and TIME_SPEED change with the battle speed
/// (BtlFunc.SetGameSpeedRate / SetTimeSpeed / SetGameStop).
/// </summary>
public class BtlDef
{
	// --- frame timing ---
	public const int BASE_FRAME_RATE = 30;				// frames per second of the battle at speed 1
	public const int EXCEL_FRAME_RATE = 30;				// frames per second the tables count in
	public static int FRAME_RATE = BASE_FRAME_RATE;		// current frames per second of game time
	public static float FRAME_TIME = 1.0f / BASE_FRAME_RATE;	// game seconds per frame (0 while stopped)
	public const float FRAME_TIME_CONST = 1.0f / BASE_FRAME_RATE;	// seconds per frame that ignore a stop
	public static float GAME_SPEED = 1.0f;				// current Time.timeScale of the battle
	public static int TIME_SPEED = 1;					// 1 normal, 2 double speed

	// --- sizes ---
	public const int PLAYER_MAX = 2;
	public const int SHIP_MAX = 10;						// ships of one side
	public const int SHIP_OBJ_MAX = 30;					// facilities of one ship
	public const int HERO_MAX = 5;						// heroes of one ship
	public const int ATTACK_HIT_ONE_MAX = 5;			// AttackData.hit slots
	public const int ATTACK_FLY_ONE_MAX = 5;			// AttackData.fly slots
	public const int ATTACK_EFF_ONE_MAX = 3;			// AttackData.eff_play slots
	public const int CAM_MOT_COUNT_MAX = 4;				// BtlCameraData.cam_mot_id slots
	public const int EFF_STOCK_CHARA_MAX = 10;			// effect plays one unit can hold
	public const int EFF_STOCK_SHIP_OBJ_MAX = 6;
	public const int EFF_STOCK_CANNON_MAX = 3;
	public const int SPRITE_STOCK_MAX = 2;				// sprites one battle object can show
	public const int FLY_OBJECT_MAX = 64;				// pooled flying shots
	public const int FLY_LOAD_COUNT = 4;				// shots pooled per fly kind

	// --- field ---
	public const float CELL_SIZE = 2.0f;				// ship grid cell size
	public const int SHIP_GRID_BASE_HEIGHT_SIZE = 1;	// height (units) of one grid height level; EditGrid divides integer heights by it
	public const int FORT_OBJ_GRID_WIDTH = 3;			// footprint of fort facilities
	public const int FORT_OBJ_GRID_HEIGHT = 3;
	public const float DOWN_OCEAN_HEIGHT = 1.0f;		// sea surface below the ocean model
	public static readonly Vector3 PvP_ENEMY_INIT_POS = new Vector3(160f, 0f, 0f);	// defending fleet origin
	public const float GRAVITY = -40.0f;				// fall acceleration of units and shots
	public const float FLY_Y_SPEED_RATE = 0.1f;			// share of the height gap a flyer closes per frame
	public const float MAST_MOVE_SPEED_RATE = 0.5f;		// climb speed at masts, times the move speed

	// --- ships ---
	public const float SHIP_DYNAMIC_FRICTION = 0.98f;	// velocity kept per step while moving
	public const float SHIP_STATIC_FRICTION = 0.9f;		// ... while stopped
	public const float SHIP_DYNAMIC_FRICTION_ROT = 0.95f;
	public const float SHIP_STATIC_FRICTION_ROT = 0.8f;
	public const int SHIP_DEFEAT_RECOVER_CANNON = 1;	// cannon shots won per enemy ship sunk

	// --- damage ---
	public const float SIM_PARAM_CHANGE_RATE = 0.01f;	// facility attack to battle power
	public const float PERCENT_DAMAGE_RATE = 1.0f;		// PERCENT damage per power point
	public const float TOTAL_ATTACK_RATE_LIMIT = 10.0f;	// cap of all damage rates together
	public const float CRITICAL_RATE = 1.5f;
	public const float FX100_PER = 0.01f;				// table percent to rate
	public const int FX1000_1 = 1000;					// per-mille base
	public const float FLOAT_1000 = 1000.0f;			// thousandths to float

	// --- asset paths ---
	public const string CHARA_MDL_PATH = "Assets/Download/Prefabs/Models/Chara/";
	public const string SHIP_MDL_PATH = "Assets/Download/Prefabs/Models/Ship/";
	public const string SHIPOBJ_MDL_PATH = "Assets/Download/Prefabs/Models/ShipObject/";
	public const string MONSTER_MDL_PATH = "Assets/Download/Prefabs/Models/Monster/";
	public const string OTHER_MDL_PATH = "Assets/Download/Prefabs/Models/Other/";
	public const string SIM_MDL_PATH = "Assets/Download/Prefabs/Models/Sim/";
	public const string FLY_MDL_PATH = "Assets/Download/Prefabs/Models/Fly/";
	public const string MOTION_SET_PATH = "Assets/Download/Prefabs/Models/MotionSet/";
	public const string EFFECT_PATH = "Assets/Download/Prefabs/Effects/Battle/";
	public const string SHIPOBJ_COMMON_MAT = "Assets/Download/Models/common/Materials/shipobj_common.mat";
	public const string SHIP_CATEGORY_ICON_PATH = "Assets/Download/Textures/ShipCategory/";
	public const string SHIP_TEX_PATH = "Assets/Download/Textures/Ship/";
	public const string SHIP_OBJECT_TEX_PATH = "Assets/Download/Textures/ShipObject/";

	// --- debug switches (DebugBtlMenu flips them) ---
	public static bool TEST_REPLAY = false;			// replay the last recorded battle
	public static bool TEST_FORCE_SHIPFORM = false;	// place ships on the formation lines
	public static bool TEST_FORCE_SPSHIP = false;	// always add an SP treasure ship
	public static bool TEST_FORCE_ITEMGET = false;	// every ship drops an item
	public static bool TEST_TARU_MODEL = false;		// test barrel models
	public static bool TEST_RESULT = false;			// skip the result request
	public static bool TEST_CREW_ON = false;		// count crew members as units

	/// <summary>
	/// Crew skill effects (SvCrewSkillData.effect_id).
	/// </summary>
	public enum CREW_SPECIALIST_EFFECT
	{
		NONE = 0,
		HP,
		ATK,
		CANNON_SKILL,
		CANNON_INTERVAL,
		DMG_RATE_SHIP,
		DMG_RATE_CHARA,
		DMG_RATE_MONSTER,
		DMG_CUT_SHIP,
		DMG_CUT_CHARA,
		DMG_CUT_MONSTER,
		SKILL_RELOAD,
		MOVE_SPEED,
		SWIM_SPEED,
		CRITICAL,
		HEAL_TIME,
		PARALYSIS_RESIST,
		POISON_RESIST,
		DEBUFF_RESIST,
	}
}
