using UnityEngine;

/// <summary>
/// Info window of a shop entry that keeps the entry it shows (Data) and has a purchase button.
/// The shops make each window once and reuse it for every entry, so closing only hides it.
/// Pressing the purchase button calls eventWindowResponse with Accept and this window; the shop
/// buys from there.
/// </summary>
public abstract class DataContainerWindowBase : WindowContentBase
{
	[SerializeField] protected UIEventListener m_btn_purchase;
	[SerializeField] protected UICustomLabel m_btn_purchase_label;

	/// <summary>
	/// Called when the purchase button is pressed.
	/// </summary>
	public System.Action<WindowResponse.Reply, DataContainerWindowBase> eventWindowResponse;

	/// <summary>
	/// The entry shown (the shops keep the ScoutCell here).
	/// </summary>
	public object Data { get; set; }

	protected override void Awake()
	{
		base.Awake();
		if (m_btn_purchase != null)
		{
			m_btn_purchase.onClick = OnClicked_Purchase;
		}
	}

	private void OnClicked_Purchase(GameObject go)
	{
		if (eventWindowResponse != null)
		{
			SeManager.PlaySelect();
			eventWindowResponse(WindowResponse.Reply.Accept, this);
		}
	}

	/// <summary>
	/// Text of the purchase button (icon tags allowed).
	/// </summary>
	public void SetButtonText(string text)
	{
		if (m_btn_purchase_label != null)
		{
			m_btn_purchase_label.SetTagText(text);
		}
	}

	/// <summary>
	/// Purchase button of a scout entry: "scout" for heroes and crew, "buy" for items, with the
	/// price in the given resource, coloured when more is needed than held.
	/// </summary>
	public static void SetButtonText_Scout(DataContainerWindowBase window, ScoutCategoryDef category, Scout.ReqResource res, int price)
	{
		string key = (category == ScoutCategoryDef.Item) ? "SCOUT_BUTTON_BUY" : "SCOUT_BUTTON_SCOUT";
		window.SetButtonText(Localization.Get(key) + " " + PriceText(ToItemCategory(res), ToConsumeType(res), price));
	}

	/// <summary>
	/// Purchase button of a decoration point shop entry.
	/// </summary>
	public static void SetButtonText_DecoPoint(DataContainerWindowBase window, int price)
	{
		window.SetButtonText(Localization.Get("SCOUT_BUTTON_BUY") + " " + PriceText(27, ConsumeType.DecoPoint, price));
	}

	private static string PriceText(int item_category, ConsumeType type, int price)
	{
		string num = SimFunc.GetResourcesStr(price);
		if (!ResourceConsumeManager.HasEnough(type, price))
		{
			ColorCode.ApplyColor_String(ref num, ColorType.LessResource);
		}
		return IconTagDef.Get_32(item_category) + num;
	}

	/// <summary>
	/// Item category of a resource (the inverse of ScoutCell.Conv2Enum).
	/// </summary>
	private static int ToItemCategory(Scout.ReqResource res)
	{
		switch (res)
		{
			case Scout.ReqResource.Gold:			return 1;
			case Scout.ReqResource.Food:			return 2;
			case Scout.ReqResource.Gem:				return 3;
			case Scout.ReqResource.GachaPoint:		return 26;
			case Scout.ReqResource.DecoPoint:		return 27;
		}
		return 2;
	}

	private static ConsumeType ToConsumeType(Scout.ReqResource res)
	{
		switch (res)
		{
			case Scout.ReqResource.Gold:			return ConsumeType.Gold;
			case Scout.ReqResource.Food:			return ConsumeType.Food;
			case Scout.ReqResource.Gem:				return ConsumeType.CP;
			case Scout.ReqResource.GachaPoint:		return ConsumeType.GachaPoint;
			case Scout.ReqResource.DecoPoint:		return ConsumeType.DecoPoint;
		}
		return ConsumeType.Food;
	}
}
