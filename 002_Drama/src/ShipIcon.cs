using UnityEngine;

/// <summary>
/// A ship's icon in the sortie window's ship pool: the ship it shows and the sprite of its button.
/// </summary>
public class ShipIcon : MonoBehaviour
{
	/// <summary>表示している船</summary>
	public SvShipAllData m_sv_ship_all_data;

	/// <summary>ボタンの絵</summary>
	[SerializeField]
	private UISprite m_button_sprite;

	public UISprite GetButtonSprite()
	{
		return m_button_sprite;
	}
}
