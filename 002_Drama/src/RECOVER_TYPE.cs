/// <summary>
/// What a recovery reward gives (RecoverData.rc_type).
/// </summary>
public enum RECOVER_TYPE
{
	NONE,
	AMMO,
	HP,
}
