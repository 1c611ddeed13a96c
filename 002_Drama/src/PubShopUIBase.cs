/*
 * Shared base for the scout and decoration point shop screens. Start creates the hero, item and
 * crew info windows and adds the PubShopHeroGet component. Subclasses load the background with
 * LoadBg, build cells with CreateCell and AddToGrid, then call CalcBoardSize with the cell count.
 * Every created cell reports clicks to the subclass's OnClicked_Cell, which opens one of these
 * windows.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// スカウト、デコレーションポイントショップの共通機能
/// </summary>
public abstract class PubShopUIBase : MonoBehaviour
{
	private const string BG_NAME = "bg_41.png";

	[SerializeField] private UITexture m_bg;
	[SerializeField] protected UnityEngine.Object m_cell_prefab;
	[SerializeField] protected UIGrid m_grid;
	[SerializeField] protected UISprite m_board_bg;

	/// <summary>
	/// Must be assigned by the subclass before CreateCell runs, since each new cell is appended
	/// here.
	/// </summary>
	protected List<ScoutCell> m_cells;

	protected DataContainerWindowBase m_current_opening_window;
	protected SimpleCrewInfoWindow m_crew_window;
	protected SimpleHeroInfoWindow m_hero_window;
	protected ItemInfoWindow m_item_window;

	/// <summary>
	/// セルがクリックされた時に呼び出されるハンドラ
	/// セルの詳細ウィンドウを開く
	/// </summary>
	protected abstract void OnClicked_Cell(ScoutCell cell);

	protected virtual IEnumerator Start()
	{
		m_hero_window = SimpleHeroInfoWindow.Create(0, 1, 1, false, false);
		m_item_window = ItemInfoWindow.Create(null, false);
		m_crew_window = SimpleCrewInfoWindow.Create(null, false);

		// Adds the PubShopHeroGet component that purchase connections reach through
		// PubShopHeroGet.Instance.
		this.gameObject.AddComponent<PubShopHeroGet>();

		yield break;
	}

	protected IEnumerator LoadBg()
	{
		string bg_path = "Assets/Download/Textures/Drama/Bg/" + BG_NAME;
		var itr = AssetBundleManager.WaitForLoad(bg_path);
		while (itr.MoveNext())
		{
			yield return null;
		}
		m_bg.mainTexture = (Texture2D)ResourceLoader.Load(bg_path);
	}

	protected void AddToGrid(GameObject go)
	{
		m_grid.AddChild(go.transform);

		//scaleが狂うので補正
		go.transform.localScale = Vector3.one;

		NGUITools.SetChildLayer(go.transform, this.gameObject.layer);
	}

	/// <param name="poster_num">枚数</param>
	protected void CalcBoardSize(int poster_num)
	{
		//x座標: pix delta -> width_delta*0.5f
		float x = m_grid.transform.localPosition.x;

		//総枚数の半分[小数点以下切上げ]
		int col_num = Mathf.CeilToInt(poster_num * 0.5f);//2行を保障

		//総枚数の半分の, width.
		float current = m_grid.cellWidth * col_num;
		float min = m_grid.cellWidth * 4;

		// Mathf.Clamp with min above max returns min, so this yields the larger of current and
		// min, giving a board at least four cells wide. Example: 5 posters give ceil(2.5) = 3
		// columns. With cellWidth 100, current is 300, min is 400 and width is 400; a grid x of
		// -40 then yields 380.
		float width = Mathf.Clamp(current, min, current);
		width += x * 0.5f;

		m_board_bg.width = (int)width;
		var collider = m_board_bg.gameObject.GetComponent<BoxCollider>();
		// The collider keeps its height and is resized to the same width as the board sprite.
		collider.size = new Vector3(width, collider.size.y, 0f);
	}

	/// <summary>
	/// リフレッシュ時間の設定
	/// </summary>
	/// <param name="label"></param>
	/// <param name="refresh_unix_time"></param>
	protected void SetRefreshTime(UILabel label, long refresh_unix_time)
	{
		// The server value is treated as milliseconds after TimeUtil.UNIX_EPOCH. It is converted
		// with ToLocalTime and inserted into the localized template as month/day hour:minute.
		System.DateTime utc_time = TimeUtil.UNIX_EPOCH.AddMilliseconds(refresh_unix_time);
		System.DateTime utc_to_local = utc_time.ToLocalTime();

		string format = Localization.Get("SCOUT_TIME_REFRESH");
		label.text = string.Format(format, utc_to_local.ToString("MM/dd H:mm"));
	}

	/// <summary>
	/// セルの生成
	/// </summary>
	/// <returns></returns>
	protected ScoutCell CreateCell()
	{
		var instance = (GameObject)Instantiate(m_cell_prefab);
		var cell = instance.GetComponent<ScoutCell>();
		// Every cell is wired to the concrete shop's OnClicked_Cell and appended to m_cells, so
		// m_cells must be initialised first.
		cell.eventClicked += OnClicked_Cell;
		m_cells.Add(cell);

		return cell;
	}

	/// <summary>
	/// スカウトによるヒーロー排出時のウィンドウ上のヒーロー設定
	/// </summary>
	/// <param name="sv"></param>
	protected void SetHeroInfoWindow(SvHeroData sv)
	{
		m_hero_window.SetHero(sv.id, sv.init_rarity, 1, 0, HeroUtil.IsAwoken(sv.id));

		var name = HeroUtil.GetName(sv.id);
		var text = Localization.Get("SCOUT_INFO_WINDOW_TITLE_HERO");
		var type_name = HeroUtil.GetUnitTypeName(sv.id);
		text = string.Format(text, type_name, name);
		m_hero_window.m_window.TitleText = text;
	}
}
