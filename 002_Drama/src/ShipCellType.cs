/// <summary>
/// What lies under a ship grid cell (ShipCell.m_cell_type, stored as its number): the ship's deck,
/// the default, or the sea.
/// </summary>
public enum ShipCellType
{
	Ship = 0,
	Ocean = 1,
}
