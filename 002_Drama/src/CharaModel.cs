using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A character's model standing on the island: built under its parent by Instantiate, with the
/// motions of its unit type, played by PlayMotion. HeroModel and CrewModel say which model.
/// </summary>
public abstract class CharaModel
{
	protected Transform		m_parent;
	protected CModelBase	m_model;
	private Animation		m_animation;

	protected CharaModel(Transform parent)
	{
		m_parent = parent;
	}

	public GameObject Model
	{
		get { return (m_model != null) ? m_model.m_mdl : null; }
	}

	protected abstract string GetMdlPath();
	protected abstract string GetMotionSetPath();
	protected virtual float GetScale() { return 1.0f; }

	public void Instantiate()
	{
		m_model = new CModelBase();
		m_model.Load(GetMdlPath(), m_parent);
		m_model.m_mdl.transform.localPosition = Vector3.zero;
		m_model.m_mdl.transform.localRotation = Quaternion.identity;
		m_model.m_mdl.transform.localScale = Vector3.one * GetScale();
		m_model.SetActive(true);

		m_animation = m_model.m_mdl.animation;
		if (m_animation == null)
		{
			m_animation = m_model.m_mdl.AddComponent<Animation>();
		}
		AddMotions();
	}

	/// <summary>
	/// Copies the clips of the unit type's motion set into the model, under the motions' names.
	/// </summary>
	private void AddMotions()
	{
		string path = GetMotionSetPath();
		if (string.IsNullOrEmpty(path))
		{
			return;
		}
		GameObject motion_set_src = ResourceLoader.Load(path) as GameObject;
		if (motion_set_src == null)
		{
			return;
		}
		GameObject motion_set = Object.Instantiate(motion_set_src) as GameObject;
		Animation motion_anim = motion_set.GetComponentInChildren<Animation>();
		if (motion_anim != null)
		{
			for (int i = (int)BTL_MOTION.WAIT; i < (int)BTL_MOTION.MAX; i++)
			{
				string name = GetMotionName((BTL_MOTION)i);
				AnimationClip clip = motion_anim.GetClip(name);
				if (clip != null)
				{
					m_animation.AddClip(clip, name);
				}
			}
		}
		Object.Destroy(motion_set);
	}

	public void PlayMotion(BTL_MOTION motion)
	{
		if (m_animation == null)
		{
			return;
		}
		m_animation.CrossFade(GetMotionName(motion));
	}

	private static string GetMotionName(BTL_MOTION motion)
	{
		BtlMotionData data = DataTableManager.GetData<BtlMotionData>((int)motion);
		return (data != null) ? data.name : motion.ToString();
	}

	protected static string GetMotionSetPath(int unit_type)
	{
		ClUnitTypeData unit_type_data = DataTableManager.GetData<ClUnitTypeData>(unit_type);
		return CharaHero.GetMotionSetPath(unit_type_data);
	}
}
