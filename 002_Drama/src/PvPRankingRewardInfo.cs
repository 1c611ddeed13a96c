/*
 * Decides whether to ask the server for PvP ranking reward info, using the end time and margin of
 * the last known ranking period kept in PlayerPrefs. With nothing stored, it asks with the first
 * flag and only records the next period. Once the stored end plus margin has passed, it asks again
 * and runs a chain: reward presentation, reward dialog, present box, then a dialog announcing the
 * next ranking. If there are no reward items, the chain skips straight to the next ranking dialog.
 * Every successful reply stores the next end time and margin and sets IsDone.
 */
using System;
using UnityEngine;

/// <summary>PVPランキング報酬情報</summary>
public class PvPRankingRewardInfo
{
	/// <summary>
	/// Both values are stored as strings and parsed back in GetCheckType.
	/// </summary>
	private const string PREFS_KEY_RANKING_END_TIME = "RANKING_END_TIME";
	private const string PREFS_KEY_RANKING_END_MARGIN_SEC = "RANKING_END_MARGIN_SEC";
	
	private static ConnectBase m_Connector = new ConnectBase();

	
	/// <summary>取得済みか</summary>
	public static bool IsDone { get; private set; }
	
	private enum CheckType : int
	{
		None = 0,
		First,
		RewardCheck,
	}
	
	/// <summary>
	/// Returns true only when a request is sent. IsDone is reset to false only after the tutorial
	/// and feature gates pass.
	/// </summary>
	public static bool Check()
	{
		// 初回FLOW
		if (!TutorialManager.IsIntroDone)
		{
			return false;
		}
		
		// 機能が解放されていない
		if (!GameFunction.IsEnabled(GameFunction.EnableType.PVP))
		{
			return false;
		}
		// 機能解放チュートリアルが終わっていない
		if (!TutorialManager.IsIngameTutorialDone(TutorialIngameDef.MAP_PvP))
		{
			return false;
		}
		
		IsDone = false;
		
		switch (GetCheckType())
		{
		case CheckType.First:
			// On the first check no dialog is shown; the reply only stores the next period.
			GetPvPRewardInfo(1);
			return true;
			
		case CheckType.RewardCheck:
			GetPvPRewardInfo(0);
			return true;
		}
		
		return false;
	}

	private static void GetPvPRewardInfo(int is_first)
	{
		m_Connector.Request(
			GameGetPvPRewardInfoRequest.Create(is_first), 
			(bool success, ServerWebResponse resp) =>
			{
				if (success)
				{
					var res = (GameGetPvPRewardInfoResponse)resp;
					
					if (is_first == 0)
					{
						if( res.reward != null && res.reward.items != null && res.reward.items.Length > 0 )
						{
							StartRankingBonusDirection(res);
						}
						else
						{
							OpenNextRankingDialog(res);
						}
					}
					
					PlayerPrefs.SetString(PREFS_KEY_RANKING_END_TIME, res.next_end.ToString());
					var margin = res.next_end_margin;
					// A negative margin is stored as 0, so -30 becomes 0, while 120 stays 120.
					margin = margin <= 0 ? 0 : margin;
					PlayerPrefs.SetString(PREFS_KEY_RANKING_END_MARGIN_SEC, margin.ToString());
					
					IsDone = true;
				}
			}, false, true, null, null);
	}
	
	/// <summary>ランキング終了チェック</summary>
	private static CheckType GetCheckType()
	{
		// 前回ランキング終了時刻
		string s = PlayerPrefs.GetString(PREFS_KEY_RANKING_END_TIME, "NONE");
		// A missing key and a value that fails to parse are both treated as the first check.
		if (s == "NONE")
		{
			// データなし
			return CheckType.First;
		}

		long endDateSec = 1L;
		if (!long.TryParse(s, out endDateSec))
		{
			// データなし
			return CheckType.First;
		}
		
		// 終了マージン
		int margin = 0;
		string marginString = PlayerPrefs.GetString(PREFS_KEY_RANKING_END_MARGIN_SEC, "NONE");
		if (marginString != "NONE")
		{
			// A missing or unparsable margin falls back to 0 seconds.
			if (!int.TryParse(marginString, out margin))
			{
				margin = 0;
			}
		}
		
		// 時刻
		var dt = TimeUtil.GetDateTime(endDateSec);
		dt = dt.AddSeconds(margin);
		// With a stored end of 12:00 and a margin of 300, the result is RewardCheck only after
		// 12:05; before that it is None and no request is sent.
		return (dt < TimeUtil.Now) ? CheckType.RewardCheck : CheckType.None;
	}
	
	/// <summary>今週のPVPランキング報酬を受け取る</summary>
	private static void StartRankingBonusDirection(GameGetPvPRewardInfoResponse res)
	{
		// The reward dialog opens only after the presentation calls back, whatever the reply.
		Action<WindowResponse.Reply> call = (WindowResponse.Reply reply) =>
		{
			OpenGetRankingRwardDialog(res);
		};
		string mes = string.Format(Localization.Get( "RANKING_BONUS_DIRECTION_RANK" ), res.rank );
		MapQuestClearDirection direction = MapQuestClearDirection.Open(false, false, 0, 0, call,mes,0);
		direction.SetRewards(res.reward.items);
		direction.SetSeasonText(GetRankingName());
	}
	/// <summary>ランキング報酬演出のランキング名を取得</summary>
	/// <param name="ranking_type">ランキングタイプ</param>
	private static string GetRankingName( int ranking_type = 0 )
	{
		// The ranking_type argument is ignored; every call returns the PvP name.
		return Localization.Get( "RANKING_BONUS_DIRECTION_NAME_PVP" );
	}
	
	
	/// <summary>今週のPVPランキング報酬を受け取る</summary>
	private static void OpenGetRankingRwardDialog(GameGetPvPRewardInfoResponse res)
	{
		UIDialogData data = new UIDialogData(
			Localization.Get("RANKING_END_DIALOG_TITLE"),
			string.Format(Localization.Get("RANKING_END_DIALOG_CONTEXT"), res.rank),	//「今週のランキングは<r>位でした。
			DialogBase.Type.Confirm,
			Localization.Get("RANKING_END_DIALOG_BUTTON"),
			null);
		
		Action<WindowResponse.Reply> call = null;
		call = (WindowResponse.Reply reply) =>
		{
			// YES goes through the present box before the next ranking dialog; any other reply
			// opens that dialog directly.
			switch (reply)
			{
			case WindowResponse.Reply.YES:
				OpenPresentBoxWindow(res);
				break;

			default:
				OpenNextRankingDialog(res);
				break;
			}
		};
		
		DialogMessage.Open(
			data, null, call, false,
			UIAnchor.Side.Center, PANEL_TYPE.UI_DIALOG, true);
	}
	
	private static void OpenPresentBoxWindow(GameGetPvPRewardInfoResponse res)
	{
		var window = PresentBoxWindow.CreateAndOpen();
		// The next ranking dialog opens only when the present box is closed.
		window.ClosedDelegate += () => 
		{
			// プレゼントボックスを閉じたらランキングへ誘導ダイアログへ
			OpenNextRankingDialog(res);
		};
	}
	
	private static void OpenNextRankingDialog(GameGetPvPRewardInfoResponse res)
	{
		// 次のランキング期間
		var startDt = TimeUtil.GetDateTime(res.next_start);
		var startString = startDt.ToString("yyyy/M/d H:mm");
		var endString = TimeUtil.GetDateTime(res.next_end).ToString("yyyy/M/d H:mm");

		UIDialogData data = new UIDialogData(
			Localization.Get("RANKING_START_DIALOG_TITLE"),
			string.Format(Localization.Get("RANKING_START_DIALOG_CONTEXT"), startString, endString),
			DialogBase.Type.Confirm,
			Localization.Get("RANKING_START_DIALOG_BUTTON"),
			null);

		Action<WindowResponse.Reply> call = null;
		call = (WindowResponse.Reply reply) =>
		{
			switch (reply)
			{
			case WindowResponse.Reply.YES:
				// YES opens the PvP point ranking window; any other reply just closes the dialog.
				RankingWindow.CreateAndOpen(RankingCountTypeDef.PVP_POINT, 2);
				break;

			default:
				break;
			}
		};

		DialogMessage.Open(
			data, null, call, false,
			UIAnchor.Side.Center, PANEL_TYPE.UI_DIALOG, true);
	}
}
