/*
 * Shows an item's name and explanation next to an item icon. Create builds the frame hidden; Open
 * fills and places it only for an ItemIcon with server data, and Close hides it again.
 */
using UnityEngine;

/// <summary>
/// Frame showing an item's name and explanation beside a held item icon.
/// </summary>
public class TouchInfoFrameItem : TouchInfoFrameBase
{
	private const string PREFAB_PATH = "Assets/Resources/Prefabs/Interfaces/Icon/touch_info_frame_item.prefab";

	[SerializeField] private UILabel m_name			= null;
	[SerializeField] private UILabel m_explanation	= null;

	public static TouchInfoFrameItem Create()
	{
		GameObject obj = UIManager.Create(PREFAB_PATH, PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center);
		TouchInfoFrameItem frame = obj.GetComponent<TouchInfoFrameItem>();
		obj.SetActive(false);
		return frame;
	}

	public override void Open(IconBase target_icon)
	{
		ItemIcon icon = target_icon as ItemIcon;
		// Any other icon, or one without data, returns here without changing visibility, so a
		// frame already shown stays up.
		if (icon == null || icon.SvData == null)
		{
			return;
		}
		gameObject.SetActive(true);
		m_name.text = ItemUtil.GetItemName(icon.SvData.category, icon.SvData.id);
		m_explanation.text = ItemUtil.GetItemExplanation(icon.SvData.category, icon.SvData.id);
		SetPosition(target_icon.gameObject);
	}

	public override void Close()
	{
		gameObject.SetActive(false);
	}
}
