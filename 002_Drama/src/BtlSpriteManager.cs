/*
 * Pools battle sprites in five groups indexed by BTL_SPRITE, built from serialized setup data, and
 * loads and ticks sub-managers on the same GameObject. Callers keep SpriteDispStock records and
 * pass them to ExeDispSprite each frame. A READY record claims a pooled sprite, either a free one
 * or the one with the shortest remaining time, configures it and moves to PLAY. A PLAY record
 * keeps the HP gauge's fill and position updated until the sprite stops, and then the record is
 * reset. Load must come before Init, Exec and the lookups, and the setup data is dropped once the
 * pools exist. The skill cursor and target mark methods only forward to their managers.
 */
using ExtensionMethods;
using UnityEngine;

public class BtlSpriteManager : MonoBehaviour
{
	/// <summary>
	/// Must hold exactly 5 entries, one per group index 0-4, each with a prefab and a pool count.
	/// </summary>
	[SerializeField]
	private SpriteSetupData[] m_setup_data;

	private BtlSpriteBase[][] m_sprite;

	// ユニット毎のダメージ表示
	public BtlDamageLabelManager m_bdlm;

	private BtlSkillCursorManager m_skill_cursor_mgr;

	// 選択対象にマークを与えるマネージャ
	public BtlTargetMarkManager m_target_mark_mgr;

	public BtlItemGetPlayManager m_drop_item_play_mgr;

	public BtlStatusChangeLabelManager m_status_change_mgr;

	public void Load()
	{
		// On bad data it logs and returns with m_sprite unset, and none of the sub-managers are
		// loaded.
		if (this.m_setup_data.IsNullOrEmpty<SpriteSetupData>() || this.m_setup_data.Length != 5)
		{
			Debug.LogError("m_setup_data is illegal." + this.m_setup_data);
			return;
		}
		this.m_sprite = new BtlSpriteBase[5][];
		for (int i = 0; i < 5; i++)
		{
			int count = this.m_setup_data[i].count;
			this.m_sprite[i] = new BtlSpriteBase[count];
			for (int j = 0; j < count; j++)
			{
				GameObject gameObject = SceneManager.Instantiate(this.m_setup_data[i].prefab) as GameObject;
				// Local scale is saved and restored around reparenting, because assigning parent
				// keeps world scale.
				Vector3 localScale = gameObject.transform.localScale;
				gameObject.transform.parent = base.transform;
				gameObject.transform.localScale = localScale;
				BtlSpriteBase btlSpriteBase = null;
				// HP bar groups use the BtlGauge already on the prefab; the target cursor group
				// adds a new TargetCursor component.
				switch ((BTL_SPRITE)i)
				{
				case BTL_SPRITE.HP_BAR_ATTACK:
				case BTL_SPRITE.HP_BAR_DEFENSE:
				case BTL_SPRITE.HP_BAR_LEADER_ATTACK:
				case BTL_SPRITE.HP_BAR_LEADER_DEFENSE:
					btlSpriteBase = gameObject.GetComponent<BtlGauge>();
					break;
				case BTL_SPRITE.TARGET_CURSOR:
					btlSpriteBase = gameObject.AddComponent<TargetCursor>();
					break;
				}
				// Stopping deactivates the sprite, and an inactive sprite is what
				// FindUnUsedBtlSprite treats as free.
				btlSpriteBase.Stop();
				this.m_sprite[i][j] = btlSpriteBase;
			}
		}
		// This overwrites any inspector value with the component on this GameObject;
		// m_target_mark_mgr, by contrast, comes only from the inspector.
		this.m_bdlm = base.GetComponent<BtlDamageLabelManager>();
		if (this.m_bdlm != null)
		{
			this.m_bdlm.Load();
		}
		this.m_skill_cursor_mgr = base.gameObject.GetComponent<BtlSkillCursorManager>();
		if (this.m_skill_cursor_mgr != null)
		{
			this.m_skill_cursor_mgr.Load();
		}
		if (this.m_target_mark_mgr != null)
		{
			this.m_target_mark_mgr.Load();
		}
		this.m_drop_item_play_mgr = base.gameObject.GetComponent<BtlItemGetPlayManager>();
		if (this.m_drop_item_play_mgr != null)
		{
			this.m_drop_item_play_mgr.Load();
		}
		// The setup data is released after use, so the pools cannot be rebuilt from it later.
		this.m_setup_data = null;
	}

	public void Init()
	{
		for (int i = 0; i < 5; i++)
		{
			BtlSpriteBase[] array = this.m_sprite[i];
			for (int j = 0; j < array.Length; j++)
			{
				BtlSpriteBase btlSpriteBase = array[j];
				// Unity's bool conversion also skips destroyed objects, not just null entries.
				if (btlSpriteBase)
				{
					btlSpriteBase.Init();
				}
			}
		}
		if (this.m_bdlm != null)
		{
			this.m_bdlm.Init();
		}
		if (this.m_skill_cursor_mgr != null)
		{
			this.m_skill_cursor_mgr.Init();
		}
		if (this.m_target_mark_mgr != null)
		{
			this.m_target_mark_mgr.Init();
		}
		if (this.m_drop_item_play_mgr != null)
		{
			this.m_drop_item_play_mgr.Init();
		}
	}

	public BtlSpriteBase GetSprite(BTL_SPRITE sprite_id, int idx)
	{
		// NONE or a negative index yields null; an index past the pool size throws.
		if (sprite_id == BTL_SPRITE.NONE || idx < 0)
		{
			return null;
		}
		return this.m_sprite[(int)sprite_id][idx];
	}

	/// <summary>
	/// Only active sprites are ticked; the damage label and item managers are not ticked here.
	/// </summary>
	public void Exec()
	{
		for (int i = 0; i < 5; i++)
		{
			BtlSpriteBase[] array = this.m_sprite[i];
			for (int j = 0; j < array.Length; j++)
			{
				BtlSpriteBase btlSpriteBase = array[j];
				if (btlSpriteBase && btlSpriteBase.gameObject.activeSelf)
				{
					btlSpriteBase.Exec();
				}
			}
		}
		if (this.m_skill_cursor_mgr != null)
		{
			this.m_skill_cursor_mgr.Exec();
		}
		if (this.m_target_mark_mgr != null)
		{
			this.m_target_mark_mgr.Exec();
		}
	}

	public void LateExec()
	{
		for (int i = 0; i < 5; i++)
		{
			BtlSpriteBase[] array = this.m_sprite[i];
			for (int j = 0; j < array.Length; j++)
			{
				BtlSpriteBase btlSpriteBase = array[j];
				if (btlSpriteBase && btlSpriteBase.gameObject.activeSelf)
				{
					btlSpriteBase.LateExec();
				}
			}
		}
		if (this.m_skill_cursor_mgr != null)
		{
			this.m_skill_cursor_mgr.LateExec();
		}
		if (this.m_target_mark_mgr != null)
		{
			this.m_target_mark_mgr.LateExec();
		}
	}

	/// <summary>
	/// First pass returns the first inactive sprite. Otherwise it takes the active sprite with the
	/// smallest positive timer and stops it, which resets its previous owner's stock. For timers
	/// 0.5, 0, 1.2, index 0 is taken. Sprites with a timer of 0 or less are never taken, so if all
	/// are like that the result is null. The slot index is written into the stock before it is
	/// attached.
	/// </summary>
	public BtlSpriteBase FindUnUsedBtlSprite(ref SpriteDispStock p_out_stock, BTL_SPRITE sprite_id)
	{
		BtlSpriteBase[] array = this.m_sprite[(int)sprite_id];
		for (int i = 0; i < array.Length; i++)
		{
			BtlSpriteBase btlSpriteBase = array[i];
			if (btlSpriteBase && !btlSpriteBase.gameObject.activeSelf)
			{
				p_out_stock.sprite_idx = i;
				btlSpriteBase.SetSpriteDispStock(p_out_stock);
				return btlSpriteBase;
			}
		}
		int shortest_idx = -1;
		float shortest_time = float.MaxValue;
		for (int j = 0; j < array.Length; j++)
		{
			BtlSpriteBase candidate = array[j];
			float dispTime = candidate.GetDispTime();
			// Strict comparison keeps the earliest index when timers tie.
			if (dispTime > 0f && shortest_time > dispTime)
			{
				shortest_time = dispTime;
				shortest_idx = j;
			}
		}
		if (shortest_idx > -1)
		{
			BtlSpriteBase taken = array[shortest_idx];
			taken.Stop();
			p_out_stock.sprite_idx = shortest_idx;
			taken.SetSpriteDispStock(p_out_stock);
			return taken;
		}
		return null;
	}

	public BtlSpriteBase SetBtlSprite(ref SpriteDispStock p_out_stock, BTL_SPRITE sprite_id)
	{
		return this.FindUnUsedBtlSprite(ref p_out_stock, sprite_id);
	}

	public void ResetDispTimer(BTL_SPRITE sprite_id, int idx, float timer)
	{
		BtlSpriteBase sprite = this.GetSprite(sprite_id, idx);
		if (sprite)
		{
			sprite.SetTimer(timer);
		}
	}

	/// <summary>
	/// Nothing is processed when the object does not show sprites; records whose id is NONE are
	/// skipped.
	/// </summary>
	public void ExeDispSprite(ref SpriteDispStock[] sprite_stocks, BtlObject btl_obj)
	{
		if (!btl_obj.IsSpriteDisp())
		{
			return;
		}
		for (int i = 0; i < sprite_stocks.Length; i++)
		{
			SpriteDispStock sprite_stock = sprite_stocks[i];
			if (sprite_stock.sprite_id != BTL_SPRITE.NONE)
			{
				this.ExeDispSprite_core(ref sprite_stock, btl_obj);
			}
		}
	}

	private void ExeDispSprite_core(ref SpriteDispStock sprite_stock, BtlObject btl_obj)
	{
		BTL_SPRITE sprite_id = sprite_stock.sprite_id;
		SPRITE_DISP_STATE state = sprite_stock.state;
		switch (state)
		{
		case SPRITE_DISP_STATE.READY:
		{
			// If no sprite can be claimed, the record is reset and nothing is shown. The order
			// below matters: Init zeroes the timer and offset, and Start then reads the timer to
			// decide whether the sprite is indefinite.
			BtlSpriteBase btlSpriteBase = this.SetBtlSprite(ref sprite_stock, sprite_id);
			if (btlSpriteBase == null)
			{
				sprite_stock.Init();
				return;
			}
			btlSpriteBase.Init();
			btlSpriteBase.SetTimer(sprite_stock.disp_timer);
			btlSpriteBase.SetPosOffset(sprite_stock.offset_pos);
			btlSpriteBase.Start();
			// Billboard rotation is set once at start, not per frame.
			btlSpriteBase.CalcBillboard();
			this.ProcessEachSprite(btl_obj, sprite_id, btlSpriteBase);
			sprite_stock.state = SPRITE_DISP_STATE.PLAY;
			BtlGauge btlGauge = btlSpriteBase as BtlGauge;
			if (btlGauge != null)
			{
				CharaHero charaHero = btl_obj as CharaHero;
				if (charaHero != null)
				{
					btlGauge.SetHeroTypeIcon(charaHero.m_hero_id, charaHero.m_awaken);
					btlGauge.SetRarityBg(charaHero.IsHighRarity());
				}
				ShipObjectMonster shipObjectMonster = btl_obj as ShipObjectMonster;
				if (shipObjectMonster != null)
				{
					// A monster's gauge is deactivated at once, so the next PLAY pass sees it
					// stopped and resets the record, and the sprite can be claimed again.
					btlGauge.gameObject.SetActive(false);
				}
			}
			break;
		}
		case SPRITE_DISP_STATE.PLAY:
		{
			// When the sprite has stopped (timer ran out, hidden, or taken), the record is reset
			// so a later READY can claim a new sprite.
			BtlSpriteBase sprite = this.GetSprite(sprite_id, sprite_stock.sprite_idx);
			if (sprite == null || sprite.IsStop())
			{
				sprite_stock.Init();
				return;
			}
			this.ProcessEachSprite(btl_obj, sprite_id, sprite);
			break;
		}
		}
	}

	private void ProcessEachSprite(BtlObject btl_obj, BTL_SPRITE sprite_id, BtlSpriteBase sprite)
	{
		switch (sprite_id)
		{
		case BTL_SPRITE.HP_BAR_ATTACK:
		case BTL_SPRITE.HP_BAR_DEFENSE:
		{
			BtlGauge gauge = (BtlGauge)sprite;
			// Ratio of current to maximum HP; any value at or below 0 is passed to the gauge as 0.
			float hp_rate = btl_obj.GetHP() / btl_obj.GetMaxHP();
			if (hp_rate <= 0f)
			{
				gauge.SetAmount(0f);
			}
			else
			{
				gauge.SetAmount(hp_rate);
			}
			gauge.SetPos(btl_obj.GetPosition());
			break;
		}
		case BTL_SPRITE.HP_BAR_LEADER_ATTACK:
		case BTL_SPRITE.HP_BAR_LEADER_DEFENSE:
		{
			BtlGauge gauge = (BtlGauge)sprite;
			float hp_rate = btl_obj.GetHP() / btl_obj.GetMaxHP();
			if (hp_rate <= 0f)
			{
				gauge.SetAmount(0f);
			}
			else
			{
				// The leader name is refreshed only while HP is above zero.
				gauge.SetLeaderName(btl_obj.m_name);
				gauge.SetAmount(hp_rate);
			}
			Vector3 position = btl_obj.GetPosition();
			// Leader gauges sit 10 units above the unit, while the other HP bars use its position
			// unchanged.
			position.y += 10f;
			gauge.SetPos(position);
			break;
		}
		}
	}

	/// <summary>
	/// Stops every sprite in each listed group.
	/// </summary>
	public void HideSprite(params BTL_SPRITE[] sprite_ids)
	{
		foreach (BTL_SPRITE id in sprite_ids)
		{
			this.HideSprite(id);
		}
	}

	public void HideSprite(BTL_SPRITE sprite_id)
	{
		BtlSpriteBase[] array = this.m_sprite[(int)sprite_id];
		foreach (BtlSpriteBase btlSpriteBase in array)
		{
			if (btlSpriteBase)
			{
				btlSpriteBase.Stop();
			}
		}
	}

	public void SetHpBarNameFlag(BTL_SPRITE sprite_id, bool flag)
	{
		BtlSpriteBase[] array = this.m_sprite[(int)sprite_id];
		foreach (BtlSpriteBase btlSpriteBase in array)
		{
			// Entries that are not gauges are skipped by the as-cast.
			BtlGauge btlGauge = btlSpriteBase as BtlGauge;
			if (btlGauge != null)
			{
				btlGauge.SetLeaderNameFlag(flag);
			}
		}
	}

	/// <summary>
	/// These forwarders require Load to have found a BtlSkillCursorManager on this GameObject.
	/// </summary>
	public int SetSkillCursor(CharaHero chara)
	{
		return this.m_skill_cursor_mgr.SetSkillCursor(chara);
	}

	public void ResetSkillCursor(int idx)
	{
		this.m_skill_cursor_mgr.ResetSkillCursor(idx);
	}

	public void SetSkillCursorForcus(int idx)
	{
		this.m_skill_cursor_mgr.SetSkillCursorForcus(idx);
	}

	public void ResetSkillCursorForcus()
	{
		this.m_skill_cursor_mgr.ResetSkillCursorForcus();
	}

	/// <summary>
	/// The target mark forwarders use the manager assigned in the inspector.
	/// </summary>
	public int SetTargetMark(BtlObject tgt_obj, int count)
	{
		return this.m_target_mark_mgr.SetTargetMark(tgt_obj, count);
	}

	public void SetSkillTargetMark(GameObject obj)
	{
		this.m_target_mark_mgr.SetSkillTargetMark(obj);
	}

	public void SetConditionTargetMark(GameObject obj)
	{
		this.m_target_mark_mgr.SetConditionTargetMark(obj);
	}

	public void ResetTargetMark(int idx)
	{
		this.m_target_mark_mgr.ResetTargetMark(idx);
	}

	public void ResetTargetMark(GameObject obj)
	{
		this.m_target_mark_mgr.ResetTargetMark(obj);
	}

	public void ResetSkillTargetMark()
	{
		this.m_target_mark_mgr.ResetSkillTargetMark();
	}

	public void ResetConditionTargetMark(GameObject obj)
	{
		this.m_target_mark_mgr.ResetConditionTargetMark(obj);
	}

	public void SetConditionTargetMarkSkillCamera(GameObject obj)
	{
		this.m_target_mark_mgr.SetConditionTargetMarkSkillCamera(obj);
	}
}
