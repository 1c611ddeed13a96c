/// <summary>
/// RecoverData id a facility grants when an enemy breaks it; NONE grants nothing.
/// </summary>
public enum RECOVER_DATA
{
	NONE = 0,
	AMMO_1 = 1,
	AMMO_2 = 2,
	AMMO_3 = 3,
	HP_1 = 4,
}
