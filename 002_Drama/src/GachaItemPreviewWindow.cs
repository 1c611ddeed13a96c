using UnityEngine;

/// <summary>
/// Window listing what a pack can give: the lineup explanation, the chance of each rarity and an
/// icon for every hero and item of the lineup. It is destroyed when closed.
/// </summary>
public class GachaItemPreviewWindow : WindowContentBase
{
	[SerializeField] private UICustomLabel m_message;
	[SerializeField] private UIGrid m_grid;
	[SerializeField] private UIScrollView m_scroll_view;

	public static GachaItemPreviewWindow Open(SvGachaPack pack, string message)
	{
		GachaItemPreviewWindow window = WindowBase.Create<GachaItemPreviewWindow>(CUIPrefabName.GACHA_HERO_PREVIEW_WINDOW,
			PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center, "gacha_preview_window");
		window.SetTitle(pack.name);
		window.SetLineup(pack, message);
		window.Open();
		return window;
	}

	protected override void OnClosed()
	{
		base.OnClosed();
		DestroyWindow();
	}

	private void SetLineup(SvGachaPack pack, string message)
	{
		// The explanation, then one line per rarity that can come out, highest first.
		string text = string.IsNullOrEmpty(message) ? string.Empty : message + "\n";
		float[] rates = new float[] { pack.rate_1, pack.rate_2, pack.rate_3, pack.rate_4, pack.rate_5 };
		for (int rarity = rates.Length; 1 <= rarity; --rarity)
		{
			if (0f < rates[rarity - 1])
			{
				text += string.Format("★{0} {1}%\n", rarity, rates[rarity - 1]);
			}
		}
		m_message.SetTagText(text.TrimEnd('\n'));

		if (pack.lineup_list != null)
		{
			foreach (SvGachaLineup lineup in pack.lineup_list)
			{
				IconBase icon = CreateIcon(lineup);
				if (icon == null)
				{
					continue;
				}
				m_grid.AddChild(icon.transform);
				icon.transform.localScale = Vector3.one;
			}
		}
		m_grid.Reposition();
		if (m_scroll_view != null)
		{
			m_scroll_view.ResetPosition();
		}
	}

	private static IconBase CreateIcon(SvGachaLineup lineup)
	{
		if (lineup.hero_data != null && lineup.hero_data.hero_id != 0)
		{
			int hero_id = lineup.hero_data.hero_id;
			HeroIcon hero_icon = HeroIcon.Create();
			hero_icon.SetHero(hero_id, Mathf.Max(1, lineup.hero_data.level), HeroUtil.IsAwoken(hero_id));
			return hero_icon;
		}
		if (lineup.item_data != null)
		{
			ItemIcon item_icon = IconBase.Create<ItemIcon>(IconType.Item);
			item_icon.SetItem(lineup.item_data.category, lineup.item_data.id, lineup.item_data.num);
			return item_icon;
		}
		return null;
	}
}
