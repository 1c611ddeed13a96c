using UnityEngine;

/// <summary>
/// Scroll list of a hero's skills in its info, one HeroInfoSkillCell per skill, in the order of
/// the hero's skill data.
/// </summary>
public class HeroInfoSkillList : MonoBehaviour
{
	[SerializeField] private UIScrollView	m_scroll_view	= null;
	[SerializeField] private UIGrid			m_grid			= null;
	[SerializeField] private GameObject		m_cell_prefab	= null;

	public UIScrollView ScrollView { get { return m_scroll_view; } }

	public void SetHero(int hero_id, bool awoken)
	{
		foreach (Transform child in m_grid.GetChildList())
		{
			UnityEngine.Object.Destroy(child.gameObject);
		}
		// Detached at once, since the destroyed cells stay until the frame ends.
		m_grid.transform.DetachChildren();

		SvHeroData hero_data = BaseDataManager.GetBaseData().heroList[hero_id];
		foreach (SkillOneData skill in hero_data.skill_data)
		{
			if (skill.skill_id == 0)
			{
				continue;
			}
			GameObject obj = (GameObject)UnityEngine.Object.Instantiate(m_cell_prefab);
			obj.SetActive(true);
			obj.transform.parent = m_grid.transform;
			obj.transform.localScale = Vector3.one;
			obj.transform.localPosition = Vector3.zero;
			obj.GetComponent<HeroInfoSkillCell>().Setup(hero_id, skill, awoken);
		}
		m_grid.repositionNow = true;
		m_grid.onReposition = () => { m_scroll_view.ResetPosition(); };
	}
}
