using UnityEngine;

/// <summary>
/// Picture of a ship at a level, loaded into its texture.
/// </summary>
public class SimShipIcon : MonoBehaviour
{
	[SerializeField]
	private AsyncTexture m_texture;

	public void SetTexture(int ship_id, int ship_level)
	{
		m_texture.SetTexture(ShipBase.GetShipTexturePath(ship_id, ship_level));
	}
}
