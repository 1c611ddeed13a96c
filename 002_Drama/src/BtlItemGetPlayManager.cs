/*
 * Prepares hidden item-get effects for enemies that drop items and keeps the running totals of
 * those drops. Init reads the battle and the enemy player from BtlMain, so it must run after the
 * enemy ships and heroes exist. For each dropping ship or hero it creates an inactive effect and
 * subscribes its Play to that unit's eventDead, so the effect appears only when the unit dies.
 */
using UnityEngine;

public class BtlItemGetPlayManager : MonoBehaviour
{
	[SerializeField]
	private GameObject m_prefab;

	public int m_total_item_count;

	public int m_total_sp_item_count;

	[SerializeField]
	private float m_scale = 5f;

	[SerializeField]
	private float m_ship_offset_pos_y = 15f;

	[SerializeField]
	private float m_hero_offset_pos_y = 15f;

	public void Load()
	{
	}

	public void Init()
	{
		// Counters are reset even when the battle type returns early, leaving both totals at zero.
		m_total_item_count = 0;
		m_total_sp_item_count = 0;
		BtlMain btlMain = BtlMain.GetBtlMain();
		BATTLE_ID battle_id = btlMain.m_start_data.battle_id;
		// Only the enum's zero value and TEST continue; every other battle gets no item-get
		// effects.
		if (battle_id != 0 && battle_id != BATTLE_ID.TEST)
		{
			return;
		}
		BtlPlayer btlPlayer = btlMain.GetBtlPlayer(PLAYER_TYPE.ENEMY);
		Ship[] ship = btlPlayer.m_ship;
		foreach (Ship ship2 in ship)
		{
			// A ship with is_drop 1 gets an effect, and TEST_FORCE_ITEMGET gives one to every
			// ship; SP treasure ships are counted separately from normal drops.
			if (ship2.m_ship_all_data.is_drop == 1 || BtlDef.TEST_FORCE_ITEMGET)
			{
				BtlItemGetPlayer btlItemGetPlayer = CreateItemGetPlayer();
				bool isSPTreasureShip = ship2.IsSPTreasureShip();
				btlItemGetPlayer.IsSPTreasureShip = isSPTreasureShip;
				btlItemGetPlayer.TargetNode = ship2.transform;
				btlItemGetPlayer.OffsetPosY = m_ship_offset_pos_y;
				ship2.eventDead += btlItemGetPlayer.Play;
				if (isSPTreasureShip)
				{
					m_total_sp_item_count++;
				}
				else
				{
					m_total_item_count++;
				}
			}
		}
		CharaHero[] hero = btlPlayer.m_hero;
		foreach (CharaHero charaHero in hero)
		{
			if (!(charaHero == null) && charaHero.m_item_drop)
			{
				BtlItemGetPlayer btlItemGetPlayer2 = CreateItemGetPlayer();
				btlItemGetPlayer2.TargetNode = charaHero.transform;
				btlItemGetPlayer2.OffsetPosY = m_hero_offset_pos_y;
				charaHero.eventDead += btlItemGetPlayer2.Play;
				m_total_item_count++;
			}
		}
	}

	private BtlItemGetPlayer CreateItemGetPlayer()
	{
		// The clone starts inactive under this manager, scaled uniformly by m_scale (5 by
		// default), and stays hidden until Play activates it.
		GameObject gameObject = (GameObject)Object.Instantiate(m_prefab);
		gameObject.SetActive(false);
		gameObject.transform.parent = base.transform;
		gameObject.transform.localScale = Vector3.one * m_scale;
		return gameObject.AddComponent<BtlItemGetPlayer>();
	}
}
