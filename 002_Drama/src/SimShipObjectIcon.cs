using UnityEngine;

/// <summary>
/// Picture of a ship's object (a weapon, tank or other fitting) at a level, loaded into its
/// texture.
/// </summary>
public class SimShipObjectIcon : MonoBehaviour
{
	[SerializeField]
	private AsyncTexture m_texture;

	public void SetTexture(int obj_id, int obj_level)
	{
		m_texture.SetTexture(ShipObject.GetShipObjctTexturePath(obj_id, obj_level));
	}
}
