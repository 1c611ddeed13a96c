/*
 * Displays one purchasable entry in a shop grid. BuildCell reads the item's purchase category and
 * fills the cell with a hero, crew or item icon, a name, a background sprite and a price label.
 * The price label takes the LessResource colour when the user cannot afford it. Premium items also
 * get a restock countdown through SetSoldout. Clicks on the child listener are forwarded through
 * eventClicked with the cell itself. BuildCell_Purchased blanks the cell and disables its
 * collider, and IsUsing tracks which state it is in. A texture loaded through LoadAndSet is
 * unloaded when the cell is destroyed.
 */
using UnityEngine;
using System.Collections;

public class ScoutCell : MonoBehaviour
{
	#region 定数
	/// <summary> ヒーローセルのスプライト名 </summary>
	private const string SPRITE_NAME_HERO = "scout_list_cell_bg_01";

	/// <summary> レア以上ヒーロー </summary>
	private const string SPRITE_NAME_HERO_RARE = "scout_list_cell_bg_04";

	/// <summary> 乗員セルのスプライト名 </summary>
	private const string SPRITE_NAME_CREW = "scout_list_cell_bg_02";

	/// <summary> アイテムセルのスプライト名 </summary>
	private const string SPRITE_NAME_ITEM = "scout_list_cell_bg_03";

	/// <summary> 手配書コイン </summary>
	private const string SPRITE_NAME_WANTED = "scout_list_cell_bg_05";

	//period
	private const string SPRITE_NAME_PREMIUM = "scout_list_cell_bg_06";

	private const string TXT_SRC_GOLD = "<icon=font_gold_icon_24> {0}";
	private const string TXT_SRC_FOOD = "<icon=font_food_icon_24> {0}";
	private const string TXT_SRC_GEM = "<icon=font_gem_icon_24> {0}";
	private const string TXT_DECO_POINT = "<icon=font_decoration_icon_24> {0}";
	private const string TXT_GACHA_POINT = "<icon=font_item_gacha_ticket_icon_24> {0}";

	/// <summary> 手配書コイン選択後の表示 [取得可能コイン数/最大値] </summary>
	private const string TXT_WANTED = "<icon=font_item_tehai_icon_24> {0}/{1}";

	#endregion

	#region インスペクタ
	[SerializeField] private Transform m_icon_node;
	[SerializeField] private UISprite m_bg;
	[SerializeField] private UILabel m_name;
		   
	[SerializeField] private UICustomLabel m_price;
	[SerializeField]CampaignPartsBase m_campaign_price = null;		
	public CampaignPartsBase	m_campaign_appearance = null;		

	[SerializeField] private Transform m_badge_sale_root;
	[SerializeField] private UILabel m_badge_sale_label;
	[SerializeField] private UILabel m_new_label;
	[SerializeField] private GameObject m_sold_out_root;
	[SerializeField] private UILabel m_txt_restock_time;
	#endregion

	#region プロパティ
	public event System.Action<ScoutCell> eventClicked;
	/// <summary>
	/// Set by SetHero, SetCrew and SetItem. A premium item of type 7 calls none of them, so
	/// Category keeps its earlier value.
	/// </summary>
	public ScoutCategoryDef Category { get; private set; }
	[HideInInspector] public Scout.IScoutItem data;
	#endregion

	#region メンバ variable
	private UIEventListener m_btn_property;
	protected string m_tex_path;
	/// <summary>
	/// True after Awake and after a build; false once the cell has been blanked as purchased.
	/// </summary>
	public bool IsUsing{ get; private set; }
	private NGUIColorInheritance m_color_inheritance;
	#endregion

	protected virtual void Awake()
	{
		m_name.text = string.Empty;
		m_price.text = string.Empty;

		m_btn_property = this.GetComponentInChildren<UIEventListener>();
		// The first UIEventListener among the children carries the click, and its collider is what
		// SetActive and SetSoldout toggle.
		m_btn_property.onClick = OnPropertyClicked;

		m_color_inheritance = this.GetComponentInChildren<NGUIColorInheritance>();

		IsUsing = true;
	}

	// Use this for initialization
	// ポスターを斜めにする
	protected virtual void Start()
	{
		// The range is -5 to 5 degrees, rolled separately for each cell, so neighbouring posters
		// lean differently.
		float tilt = Random.Range(-5f, 5f);
		transform.eulerAngles = new Vector3(0, 0, tilt);
	}

	protected virtual void OnDestroy()
	{
		if (m_tex_path != null)
		{
			AssetBundleManager.UnloadFile(m_tex_path);
		}
	}

	/// <summary>
	/// セルがクリックされた時の処理
	/// </summary>
	/// <param name="go"></param>
	private void OnPropertyClicked(GameObject btn)
	{
		// The select sound plays only when a listener is subscribed.
		if (eventClicked != null)
		{
			SeManager.PlaySelect();
			eventClicked(this);
		}
	}

	/// <summary>
	/// テクスチャの非同期ロードと割り当て
	/// </summary>
	/// <param name="texture"></param>
	/// <param name="asset_path"></param>
	/// <returns></returns>
	protected IEnumerator LoadAndSet(UIWidget widget, string asset_path)
	{
		// The path is stored before loading starts, so OnDestroy unloads it even if the cell is
		// destroyed mid-load. A null result leaves the widget's texture as it was.
		m_tex_path = asset_path;
		var itr = AssetBundleManager.LoadAsset<Texture2D>(asset_path);
		while (itr.MoveNext())
		{
			yield return null;
		}
		if (itr.Current != null)
		{
			widget.mainTexture = itr.Current;
		}
	}

	/// <summary>
	/// セルのビルド
	/// </summary>
	/// <param name="data"></param>
	public void BuildCell(Scout.IScoutItem data)
	{
		m_new_label.enabled = false;

		// A null item leaves the cell untouched apart from hiding the NEW label.
		if (data != null)
		{
			// Re-enables collider, background and children in case BuildCell_Purchased blanked
			// this cell earlier.
			SetActive(true);

			this.data = data;

			if (data.PurchaseCategory == Scout.PurchaceCategory.Scout)
			{
				var line_up_data = (Scout.ScoutItem_Lineup)data;

				//ポスターの絵などの設定
				if (line_up_data.Category == ScoutCategoryDef.Hero || line_up_data.Category == ScoutCategoryDef.StayHero)
				{
					SetHero((int)line_up_data.ParamId);
					if (HeroUtil.IsNew((int)line_up_data.ParamId))
					{
						m_new_label.enabled = true;
					}
				}
				else if (line_up_data.Category == ScoutCategoryDef.Crew)
				{
					SetCrew(line_up_data.UserCrewData);
				}
				else if (line_up_data.Category == ScoutCategoryDef.Item)
				{
					SetItem(line_up_data.ItemKind, (int)line_up_data.ParamId, line_up_data.Num);
				}

				SetPrice(line_up_data.Resource, line_up_data.Price);
			}
			else if (data.PurchaseCategory == Scout.PurchaceCategory.WantedPoster)
			{
				var wanted = (Scout.ScoutItem_WantedPoster)data;
				SetHero((int)wanted.ItemId);
				// Set after SetHero so it replaces the hero sprite SetHero chose.
				m_bg.spriteName = SPRITE_NAME_WANTED;
				SetExchangeValue(wanted.CurrentNum, wanted.MaxNum);
			}
			else if (data.PurchaseCategory == Scout.PurchaceCategory.DecorationPoint)
			{
				var deco_point = (Scout.DecorationPointItem)data;
				SetItem(deco_point.ItemType, deco_point.ItemId, deco_point.Num);
				// The last argument marks the price as unaffordable when the user's decoration
				// points are below it, e.g. 80 held against a price of 100.
				SetDecoPoint(TXT_DECO_POINT, deco_point.Price, (UserDataManager.Param.deco_point < deco_point.Price));
			}
			else if (data.PurchaseCategory == Scout.PurchaceCategory.PremiumItem)
			{
				var premium_item = (Scout.PremiumShopItem)data;
				if(premium_item.ItemType == 6)
				{//ヒーロー
					SetHero((int)premium_item.ItemId);
				}
				else if(premium_item.ItemType == 7)
				{//凸
					//アイコンの設定はバナー画像の設置で事足りるのでなし
				}
				else
				{
					SetItem(premium_item.ItemType, premium_item.ItemId, premium_item.Num);
				}
				if(premium_item.PointType == 27)
				{
					SetDecoPoint(TXT_DECO_POINT, premium_item.Price, (UserDataManager.Param.deco_point < premium_item.Price));
				}
				else
				{
					SetPrice(Conv2Enum(premium_item.PointType), premium_item.Price);
				}
		
				// Applied after SetHero or SetItem so the premium background replaces the sprite
				// they chose.
				m_bg.spriteName = SPRITE_NAME_PREMIUM;
				SetSoldout(premium_item);
			}

			this.gameObject.SetActive(true);
		}
	}

	public void SetSoldout(Scout.PremiumShopItem	item)
	{
		System.DateTime DateRestockTime	=TimeUtil.GetDateTime(item.RestockTime);
		System.DateTime DateCurrentTime	=TimeUtil.GetDateTime(TimeManager.CurrentTime);

		// Times are compared as milliseconds. A restock time already past clamps to 0 and hides
		// the sold-out overlay.
		long restock_time = (item.RestockTime - TimeManager.CurrentTime);
		if (restock_time < 0)
		{
			restock_time = 0;
		}
		if (0 < restock_time)
		{
			string format_restock = string.Empty;
			string result = string.Empty;
			System.TimeSpan SpanRestockTime = System.TimeSpan.FromMilliseconds(restock_time);
			// Picks the coarsest unit. 90,061,000 ms is 1 day, 1 hour and 1 minute, and uses the
			// day template with 1 and 1. 3,000,000 ms is 50 minutes and uses the minute template
			// with 50.
			if (1 <= SpanRestockTime.Days)
			{
				format_restock = Localization.Get("SCOUT_TIME_LEFT_DAY");
				result = string.Format(format_restock, SpanRestockTime.Days, SpanRestockTime.Hours);
			}
			else
			if (1 <= SpanRestockTime.Hours)
			{
				format_restock = Localization.Get("SCOUT_TIME_LEFT_HOUR");
				result = string.Format(format_restock, SpanRestockTime.Hours, SpanRestockTime.Minutes);
			}
			else
			{
				format_restock = Localization.Get("SCOUT_TIME_LEFT_MIN");
				result = string.Format(format_restock, SpanRestockTime.Minutes);
			}
			m_txt_restock_time.text = result;

			m_sold_out_root.SetActive(true);
			// While sold out the cell cannot be clicked. This branch only disables the collider;
			// it is re-enabled by SetActive(true) in BuildCell.
			m_btn_property.gameObject.GetComponent<BoxCollider>().enabled = false;
		}
		else
		{
			m_sold_out_root.SetActive(false);
		}
	}

	/// <summary>
	/// 購入済みの場合の表示
	/// </summary>
	public void BuildCell_Purchased()
	{
		SetActive(false);
	}

	private void SetActive(bool enable)
	{
		m_btn_property.gameObject.GetComponent<BoxCollider>().enabled = enable;
		NGUITools.SetActiveChildren(m_bg.gameObject, enable);
		m_bg.enabled = enable;
		// The sale badge is hidden whether enabling or disabling; nothing here turns it back on.
		m_badge_sale_root.gameObject.SetActive(false);
		IsUsing = enable;
	}

	private void SetHero(int hero_id)
	{
		// Category is set before the lookup, so an id missing from heroList still marks the cell
		// as Hero but leaves its name and icon unchanged.
		this.Category = ScoutCategoryDef.Hero;

		SvHeroData sv;
		if (!BaseDataManager.GetBaseData().heroList.TryGetValue(hero_id, out sv))
		{
			return;
		}

		var name = HeroUtil.GetName(hero_id);
		var nick = HeroUtil.GetNickname(hero_id);

		//テキスト
		m_name.text = string.Format("{0}\n{1}", nick, name);

		//背景
		if (4 <= sv.init_rarity)
		{
			m_bg.spriteName = SPRITE_NAME_HERO_RARE;
		}
		else
		{
			m_bg.spriteName = SPRITE_NAME_HERO;
		}

		//ヒーローアイコン
		var icon = HeroIcon.Create();
		icon.SetHero(hero_id, 1, HeroUtil.IsAwoken(hero_id));
		SetIconParent(icon);
	}

	private void SetCrew(SvUserCrewData crew_data)
	{
		this.Category = ScoutCategoryDef.Crew;
		m_bg.spriteName = SPRITE_NAME_CREW;

		// With no crew data the crew background is still applied, but the name and icon are
		// skipped.
		if (crew_data == null)
		{
			return; 
		}

		//テキスト
		var format = Localization.Get("SCOUT_INFO_WINDOW_TITLE_CREW");
		m_name.text = string.Format(format, crew_data.name);

		var icon = CrewIcon.Create();
		SetIconParent(icon);
		icon.SetCrew(crew_data);
	}


	private void SetItem(int item_kind, int item_id, int num)
	{
		this.Category = ScoutCategoryDef.Item;
		m_bg.spriteName = SPRITE_NAME_ITEM;

		m_name.text = ItemUtil.GetItemName(item_kind, item_id);

		var icon = IconBase.Create<ItemIcon>(IconType.Item);
		icon.SetItem(item_kind, item_id, num);
		icon.SetButtonStyle(false);
		SetIconParent(icon);

		// The icon's collider is disabled, leaving the cell's listener as the click target.
		icon.SetActiveCollider(false);
	}

	/// <summary>
	/// アイコンを生成画像の子にし、座標、スケーリング、深度等を整える
	/// </summary>
	/// <param name="icon"></param>
	private void SetIconParent(IconBase icon)
	{
		icon.gameObject.transform.parent = m_icon_node;
		icon.gameObject.transform.localPosition = Vector3.zero;
		icon.gameObject.transform.localScale = Vector3.one;
		// Depth is set relative to m_bg, and the icon is registered with the cell's colour
		// inheritance.
		icon.SetDepth(m_bg);

		m_color_inheritance.AddChild(icon.transform);
	}

	/// <summary>
	/// 使用資源種別定義
	/// </summary>
	/// <param name="item_type"></param>
	/// <returns></returns>
	public static Scout.ReqResource Conv2Enum(int item_type)
	{
		switch (item_type)
		{
			case 3: return Scout.ReqResource.Gem;
			case 1: return Scout.ReqResource.Gold;
			case 2: return Scout.ReqResource.Food;
			case 26: return Scout.ReqResource.GachaPoint;
			case 27: return Scout.ReqResource.DecoPoint;
		}
		// Codes outside 1, 2, 3, 26 and 27 fall back to Food.
		return Scout.ReqResource.Food; ;
	}

	/// <param name="res"></param>
	/// <param name="price"></param>
	private void SetPrice(Scout.ReqResource res, int price)
	{
		string str_format = "{0}";
		bool is_short = false;

		switch (res)
		{
			case Scout.ReqResource.Gold:
				str_format = TXT_SRC_GOLD;
				m_campaign_price.SetNumber(str_format,price );
				// The price compared below is the campaign part's CrntNumber after SetNumber, not
				// the raw price passed in.
				price = m_campaign_price.CrntNumber;

				if (UserDataManager.Param.gold < price)
				{
					is_short = true;
				}
				break;
			case Scout.ReqResource.Gem:
				str_format = TXT_SRC_GEM;
				m_campaign_price.SetNumber(str_format,price );
				price = m_campaign_price.CrntNumber;
				if (UserDataManager.Cp.cp_total < price)
				{
					is_short = true;
				}
				break;
			case Scout.ReqResource.Food:
				str_format = TXT_SRC_FOOD;
				m_campaign_price.SetNumber(str_format,price );
				price = m_campaign_price.CrntNumber;
				if (UserDataManager.Param.food < price)
				{
					is_short = true;
				}
				break;
			case Scout.ReqResource.GachaPoint:
				str_format = TXT_GACHA_POINT;
				m_campaign_price.SetNumber(str_format,price );
				price = m_campaign_price.CrntNumber;
				if (UserDataManager.Param.free_gacha_point < price)
				{
					is_short = true;
				}
				break;
			case Scout.ReqResource.DecoPoint:
				str_format = TXT_DECO_POINT;
				m_campaign_price.SetNumber(str_format,price );
				price = m_campaign_price.CrntNumber;
				if (UserDataManager.Param.deco_point < price)
				{
					is_short = true;
				}
				break;
		}

		// m_price is written only when the user is short. The resource's format is then applied to
		// the coloured, resource-formatted number.
		if (is_short)
		{
			string str_num = SimFunc.GetResourcesStr(price);
			ColorCode.ApplyColor_String(ref str_num, ColorType.LessResource);
			m_price.SetTagText(string.Format(str_format, str_num));
			return;
		}
	}

	/// <param name="price"></param>
	private void SetDecoPoint(string format, int price, bool is_short)
	{
		// The caller decides affordability; this only formats the number and colours it when
		// is_short is set.
		string str_num = SimFunc.GetResourcesStr(price);
		if (is_short)
		{
			ColorCode.ApplyColor_String(ref str_num, ColorType.LessResource);
		}
		m_price.SetTagText(string.Format(format, str_num));
	}

	/// <summary>
	/// 手配書コインを使ったポスターの表示
	/// </summary>
	/// <param name="current"></param>
	/// <param name="max"></param>
	private void SetExchangeValue(int current, int max)
	{
		var format = TXT_WANTED;

		// The whole template is coloured while the count is below the maximum, e.g. 3/5 is
		// coloured and 5/5 is plain.
		if (current < max)
		{
			ColorCode.ApplyColor_String(ref format, ColorType.LessResource);
		}

		m_price.SetTagText(string.Format(format, current, max));
	}
}
