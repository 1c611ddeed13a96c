/*
 * Keeps a fixed pool of skill cursor objects, all made from one prefab, parented under this object
 * and hidden until used. Load must run first because it creates the array that every other method
 * walks. Per-frame Exec and LateExec reach only cursors whose GameObject is active. The focus
 * methods switch the active cursors between one enlarged selected cursor and all enabled at normal
 * scale.
 */
using System;
using UnityEngine;

public class BtlSkillCursorManager : MonoBehaviour
{
	/// <summary>
	/// Size of the pool; Load instantiates exactly this many cursors.
	/// </summary>
	public static int SKILL_CURSOR_MAX = 16;

	private BtlSkillCursor[] m_skill_cursor;

	public GameObject m_skill_cursor_prefab;

	public void Load()
	{
		this.m_skill_cursor = new BtlSkillCursor[BtlSkillCursorManager.SKILL_CURSOR_MAX];
		for (int i = 0; i < this.m_skill_cursor.Length; i++)
		{
			GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.m_skill_cursor_prefab);
			this.m_skill_cursor[i] = gameObject.GetComponent<BtlSkillCursor>();
			this.m_skill_cursor[i].m_sprite = gameObject.GetComponentInChildren<UISprite>();
			// The prefab scale is read before reparenting and written back afterwards, because
			// assigning transform.parent keeps the world scale and would otherwise change
			// localScale.
			this.m_skill_cursor[i].m_base_scale = this.m_skill_cursor[i].transform.localScale;
			this.m_skill_cursor[i].transform.parent = base.transform;
			this.m_skill_cursor[i].transform.localScale = this.m_skill_cursor[i].m_base_scale;
			this.m_skill_cursor[i].gameObject.SetActive(false);
		}
	}

	public void Init()
	{
		for (int i = 0; i < this.m_skill_cursor.Length; i++)
		{
			this.m_skill_cursor[i].Init();
		}
	}

	public void Exec()
	{
		for (int i = 0; i < this.m_skill_cursor.Length; i++)
		{
			if (this.m_skill_cursor[i].gameObject.activeSelf)
			{
				this.m_skill_cursor[i].Exec();
			}
		}
	}

	public void LateExec()
	{
		for (int i = 0; i < this.m_skill_cursor.Length; i++)
		{
			if (this.m_skill_cursor[i].gameObject.activeSelf)
			{
				this.m_skill_cursor[i].LateExec();
			}
		}
	}

	public int SetSkillCursor(CharaHero chara)
	{
		return -1;
	}

	public void ResetSkillCursor(int idx)
	{
		// -1 means no cursor and is ignored; any other index outside 0..SKILL_CURSOR_MAX-1 throws
		// on the array access.
		if (idx == -1)
		{
			return;
		}
		if (this.m_skill_cursor[idx].gameObject.activeSelf)
		{
			this.m_skill_cursor[idx].Reset();
		}
	}

	/// <summary>
	/// Among active cursors, the one at idx is enabled and scaled to 2 and every other one is
	/// disabled; an idx that matches no active cursor disables them all.
	/// </summary>
	public void SetSkillCursorForcus(int idx)
	{
		for (int i = 0; i < this.m_skill_cursor.Length; i++)
		{
			if (this.m_skill_cursor[i].gameObject.activeSelf)
			{
				if (idx == i)
				{
					this.m_skill_cursor[i].SetUse(true);
					this.m_skill_cursor[i].SetScale(2f);
				}
				else
				{
					this.m_skill_cursor[i].SetUse(false);
				}
			}
		}
	}

	/// <summary>
	/// Undoes SetSkillCursorForcus: each active cursor returns to scale 1 and is enabled again.
	/// </summary>
	public void ResetSkillCursorForcus()
	{
		for (int i = 0; i < this.m_skill_cursor.Length; i++)
		{
			if (this.m_skill_cursor[i].gameObject.activeSelf)
			{
				this.m_skill_cursor[i].SetScale(1f);
				this.m_skill_cursor[i].SetUse(true);
			}
		}
	}
}
