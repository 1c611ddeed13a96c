/// <summary>
/// A part of a monster: its weapon strikes in time with the monster's attack motion
/// (ShipObjectWeaponMonster); its HP bar is claimed but not shown.
/// </summary>
public class ShipObjectMonster : ShipObject
{
	public bool m_is_basic;		// set by Monster for the parts on its basic nodes

	public override bool IsBasicFacility
	{
		get { return m_is_basic; }
	}

	protected override void LoadShipObjectComponentWeapon()
	{
		if (0 < m_cl_ship_obj_data.weapon_id)
		{
			ShipObjectWeaponMonster comp = gameObject.AddComponent<ShipObjectWeaponMonster>();
			comp.SetWeaponID(m_cl_ship_obj_data.weapon_id);
		}
	}
}
