/// <summary>
/// Point a battle camera mode follows (BtlCameraData.target_type).
/// </summary>
public enum CAMERA_TARGET_TYPE
{
	NONE,
	ATTACK_INIT_POS,
	DEFENSE_INIT_POS,
	DEFENSE_END_LINE,
	SKILL_TARGET,
	SKILL_OWNER,
}
