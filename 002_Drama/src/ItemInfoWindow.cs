using UnityEngine;

/// <summary>
/// Info window of an item: icon, name, explanation and the shop's purchase button.
/// </summary>
public class ItemInfoWindow : DataContainerWindowBase
{
	[SerializeField] private Transform m_icon_node;
	[SerializeField] private UILabel m_item_name;
	[SerializeField] private UILabel m_explanation;

	private ItemIcon m_icon = null;

	protected override void Awake()
	{
		base.Awake();
		m_open_default = false;
	}

	public void SetItem(int item_kind, int item_id, int num)
	{
		string name = ItemUtil.GetItemName(item_kind, item_id);
		SetTitle(name);
		m_item_name.text = string.Format("{0} ×{1}", name, SimFunc.GetResourcesStr(num));
		m_explanation.text = ItemUtil.GetItemExplanation(item_kind, item_id);

		if (m_icon == null)
		{
			m_icon = IconBase.Create<ItemIcon>(IconType.Item);
			m_icon.transform.parent = m_icon_node;
			m_icon.transform.localPosition = Vector3.zero;
			m_icon.transform.localScale = Vector3.one;
			m_icon.SetButtonStyle(false);
			m_icon.SetActiveCollider(false);
		}
		m_icon.SetItem(item_kind, item_id, num);
	}

	/// <summary>
	/// The window is made first; the item can be set now or later.
	/// </summary>
	public static ItemInfoWindow Create(SvItemData item = null, bool open_default = false)
	{
		ItemInfoWindow w = WindowBase.Create<ItemInfoWindow>(CUIPrefabName.ITEM_INFO_WINDOW, PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center, null);
		if (open_default)	w.Open();
		if (item != null)	w.SetItem(item.category, item.id, item.num);
		return w;
	}
}
