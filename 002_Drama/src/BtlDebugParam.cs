/// <summary>
/// Tuning values of the battle that a debug menu may change: extra hit and effect offsets (0 in
/// play), ship shake constants and invincibility switches. DBGPRM is the one instance.
/// </summary>
public class BtlDebugParam
{
	public static BtlDebugParam DBGPRM = new BtlDebugParam();

	// attack hit adjustments
	public float HIT_ADD_RADIUS = 0f;
	public float HIT_ADD_HEIGHT = 0f;
	public float HIT_ADD_OFS_X = 0f;
	public float HIT_ADD_OFS_Y = 0f;
	public float HIT_ADD_OFS_Z = 0f;
	public int HIT_ADD_START_FRAME = 0;
	public int HIT_ADD_END_FRAME = 0;

	// effect play adjustments
	public float EFFPL_ADD_OFS_X = 0f;
	public float EFFPL_ADD_OFS_Y = 0f;
	public float EFFPL_ADD_OFS_Z = 0f;
	public float EFFPL_ADD_OFS_RX = 0f;
	public float EFFPL_ADD_OFS_RY = 0f;
	public float EFFPL_ADD_OFS_RZ = 0f;
	public float EFFPL_ADD_OFS_SX = 0f;
	public float EFFPL_ADD_OFS_SY = 0f;
	public float EFFPL_ADD_OFS_SZ = 0f;
	public int EFFPL_ADD_START_FRAME = 0;
	public int EFFPL_ADD_END_FRAME = 0;

	// ship shake (a spring pulling the tilt back, and its damping)
	public float SHAKE_BANE_X = 1.0f;		// spring strength in hundredths
	public float SHAKE_BANE_Z = 1.0f;
	public float SHAKE_GENSUI = 0.9f;		// share of the speed kept
	public float DEBUG_YURE_SPEED = 1.0f;
	public bool DEBUG_YURE = false;			// true: every hit shakes with DEBUG_YURE_POW
	public float DEBUG_YURE_POW = 1.0f;
	public float DEBUG_SINK_POWER = 0.1f;

	// switches
	public bool DEBUG_PL_MUTEKI = false;	// the player's side takes no damage
	public bool DEBUG_EN_MUTEKI = false;	// the enemy's side takes no damage
	public bool DEBUG_PL_DEAD_ATK = false;	// the player's hits kill outright
	public bool DEBUG_DRAW_SKILL_INFO = false;
}
