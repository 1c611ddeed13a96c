/// <summary>
/// A passive skill weapon of a facility: it never fires on its own timer. The facility's main
/// weapon calls AttackShot when a cannoneer's passive skill picks it (ShipObject registers it with
/// ShipObjectWeapon.AddPassiveShot).
/// </summary>
public class ShipObjectWeaponSkillPsv : ShipObjectWeapon
{
	public override bool IsAttackReadyOK()
	{
		return false;
	}

	protected override int GetWeaponRotationFrameTime()
	{
		return 0;
	}

	public override bool GetAtkDuringMoving() { return true; }
	public override bool GetAtkMovingShip() { return true; }
}
