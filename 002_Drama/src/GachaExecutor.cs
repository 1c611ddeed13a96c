using System;
using UnityEngine;

/// <summary>
/// Draws a gacha: checks the draw again, pays through the pack's consumer (gems, free gacha
/// points...) together with the draw request, or sends the request alone for ticket packs, which
/// GachaUtil.CanGacha has checked; then plays the result (the free gacha's for packs paid with free
/// gacha points, the premium one for the others) and updates the user data from the reply.
/// IsExecuting stays true from the press until the result has been seen.
/// </summary>
public class GachaExecutor : MonoBehaviour
{
	/// <summary>
	/// Called with the reply after the result has been seen; its packs are the new lineup.
	/// </summary>
	public event Action<GameGachaExecResponse> eventExecuted;

	private IGachaDirectionPlayer m_player;
	private IGachaDirectionPlayer m_player_free;
	private IGachaDirectionPlayer m_player_rare;
	private ConnectBase m_connect = new ConnectBase();
	private GameGachaExecResponse m_response;
	private int m_spent_category;
	private int m_spent_amount;

	public bool IsExecuting { get; private set; }

	private void Awake()
	{
		m_player_free = gameObject.AddComponent<GachaDirectionPlayer_Free>();
		m_player_free.SetEndEvent(OnDirectionEnd);
		GachaDirectionPlayer_Free rare = gameObject.AddComponent<GachaDirectionPlayer_Free>();
		rare.m_list_heroes = false;
		rare.SetEndEvent(OnDirectionEnd);
		m_player_rare = rare;
	}

	public void DoGacha(SvGachaPack pack, int count)
	{
		if (IsExecuting)
		{
			return;
		}
		// Checked again: the balance may have changed while the confirm dialog was open.
		if (!GachaUtil.CanGacha(pack, count))
		{
			return;
		}
		IsExecuting = true;
		m_response = null;
		m_player = (GachaUtil.GetContentType(pack) == GachaTypeDef.Normal) ? m_player_free : m_player_rare;

		m_spent_category = GachaUtil.GetPrimaryTicket_BetweenG1G2(pack);
		m_spent_amount = GachaUtil.GetTotalPrice(pack, count);
		ServerWebRequestFunctions request = GameGachaExecRequest.Create(pack.id, count);

		ConsumeType type;
		if (!GachaUtil.IsGachaTicketRequire(pack) && GachaUtil.GetConsumeType(m_spent_category, out type))
		{
			ResourceConsumeManager.Consume(type, m_spent_amount, OnConsumeFinished, true, request, OnResponse);
		}
		else
		{
			m_connect.Request(request, (bool success, ServerWebResponse response) =>
				{
					OnResponse(success, response);
					if (!success)
					{
						IsExecuting = false;
					}
				}, true);
		}
	}

	private void OnConsumeFinished(bool consumed)
	{
		// Not consumed: cancelled at a shortage dialog, or the request failed.
		if (!consumed && m_response == null)
		{
			IsExecuting = false;
		}
	}

	private void OnResponse(bool success, ServerWebResponse response)
	{
		if (!success)
		{
			return;
		}
		m_response = (GameGachaExecResponse)response;

		// The result reads which heroes are new, so it starts before they join the roster.
		m_player.Play(m_response);
		ApplyResponse(m_response);
	}

	private void ApplyResponse(GameGachaExecResponse res)
	{
		// Gems and tickets as the server counts them after the draw.
		UserDataManager.Cp.cp_total = res.cp_num;
		SvItemData ticket = UserDataManager.GetItemData(GachaUtil.ITEM_GACHA_TICKET);
		if (ticket != null)
		{
			ticket.num = res.ticket_num;
		}

		// With a full roster the server sends the heroes to the present box instead.
		if (res.is_present_box == 0 && res.heroes != null)
		{
			foreach (SvUserHeroData hero in res.heroes)
			{
				UserDataManager.InsertHero(hero, null);
			}
		}

		// items holds what was drawn; it is added to what is held.
		if (res.items != null && 0 < res.items.Length)
		{
			SvItemData[] held = new SvItemData[res.items.Length];
			for (int i = 0; i < res.items.Length; ++i)
			{
				SvItemData got = res.items[i];
				SvItemData item = UserDataManager.GetItemData(got.category, got.id);
				if (item == null)
				{
					item = new SvItemData();
					item.category = got.category;
					item.id = got.id;
					item.max = got.max;
				}
				item.num += got.num;
				held[i] = item;
			}
			UserDataManager.SetUserItems(held, false);
		}

		var tracker = Valletor.Scripts.Trackers.ValletorTrackingController.Instance;
		if (tracker != null)
		{
			tracker.trackGacha(res.items ?? new SvItemData[0], res.heroes ?? new SvUserHeroData[0], m_spent_category, m_spent_amount);
		}
	}

	private void OnDirectionEnd()
	{
		GameGachaExecResponse res = m_response;
		IsExecuting = false;
		if (res == null)
		{
			return;
		}

		if (res.is_present_box != 0)
		{
			CommonUtil.OpenDialog_SentPresentBox();
		}
		if (res.got_bonus != 0)
		{
			DialogMessage.Open(DIALOG_KIND.GACHA_BONUS_DIALOG, null, null);
		}
		if (eventExecuted != null)
		{
			eventExecuted(res);
		}
	}
}
