using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One tab of the gacha screen. It lists the packs whose tab_type is its PageType: one content
/// per top pack (group_gacha_id 0), holding the top pack and the packs that name it as their
/// group, in order of priority. After a draw the same contents are kept for packs still listed
/// and updated; contents of packs that are gone are removed.
/// </summary>
public abstract class GachaPageBase : MonoBehaviour
{
	[SerializeField] protected UIGrid m_grid;

	/// <summary>
	/// Contents by the id of their top pack.
	/// </summary>
	private Dictionary<int, GachaContentBase> m_contents = new Dictionary<int, GachaContentBase>();

	/// <summary>
	/// The tab this page shows (SvGachaPack.tab_type).
	/// </summary>
	public abstract GachaTypeDef PageType { get; }

	public void SetPacks(SvGachaPack[] packs, GachaExecutor executor)
	{
		List<SvGachaPack> tops = new List<SvGachaPack>();
		foreach (SvGachaPack pack in packs)
		{
			if (pack.tab_type == (int)PageType && pack.group_gacha_id <= 0
				&& GachaUtil.GetContentType(pack) != GachaTypeDef.Area)
			{
				tops.Add(pack);
			}
		}
		tops.Sort((SvGachaPack a, SvGachaPack b) =>
			{
				int order = a.priority.CompareTo(b.priority);
				return (order != 0) ? order : a.id.CompareTo(b.id);
			});

		// Contents whose top pack is no longer listed go away.
		List<int> gone = new List<int>();
		foreach (KeyValuePair<int, GachaContentBase> pair in m_contents)
		{
			if (!tops.Exists((SvGachaPack p) => p.id == pair.Key))
			{
				gone.Add(pair.Key);
			}
		}
		foreach (int id in gone)
		{
			RemoveContent(id);
		}

		for (int i = 0; i < tops.Count; ++i)
		{
			SvGachaPack top = tops[i];
			GachaTypeDef type = GachaUtil.GetContentType(top);

			GachaContentBase content;
			bool created = false;
			if (!m_contents.TryGetValue(top.id, out content) || content == null || content.GachaContentType != type)
			{
				RemoveContent(top.id);
				content = CreateContent(type);
				if (content == null)
				{
					continue;
				}
				content.Setup(this, executor);
				m_contents[top.id] = content;
				created = true;
			}

			content.GachaPack.Clear();
			content.GachaPack.Add(top);
			foreach (SvGachaPack pack in packs)
			{
				if (pack.group_gacha_id == top.id)
				{
					content.GachaPack.Add(pack);
				}
			}

			// A new content applies its packs in its own Start.
			if (!created)
			{
				content.ApplyGachaPack();
				content.UpdateContent();
			}
			content.transform.SetSiblingIndex(i);
		}
		m_grid.repositionNow = true;
	}

	/// <summary>
	/// Shows the held amounts again on every content (after a purchase elsewhere).
	/// </summary>
	public void UpdateContents()
	{
		foreach (GachaContentBase content in m_contents.Values)
		{
			if (content != null)
			{
				content.UpdateContent();
			}
		}
	}

	private GachaContentBase CreateContent(GachaTypeDef type)
	{
		string path;
		switch (type)
		{
			case GachaTypeDef.Normal:	path = CUIPrefabName.GACHA_FREE;	break;
			case GachaTypeDef.Premium:	path = CUIPrefabName.GACHA_RARE;	break;
			default:					return null;
		}

		GameObject go = (GameObject)Instantiate(ResourceLoader.Load(path));
		m_grid.AddChild(go.transform);
		go.transform.localScale = Vector3.one;
		NGUITools.SetChildLayer(go.transform, gameObject.layer);
		return go.GetComponent<GachaContentBase>();
	}

	private void RemoveContent(int id)
	{
		GachaContentBase content;
		if (!m_contents.TryGetValue(id, out content))
		{
			return;
		}
		m_contents.Remove(id);
		if (content != null)
		{
			// Taken out of the grid now; Destroy only takes effect at the end of the frame.
			content.transform.parent = null;
			Destroy(content.gameObject);
		}
	}
}
