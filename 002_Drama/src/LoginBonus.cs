/*
 * Checks once per day whether a login bonus is due, requests it from the server, logs in again if
 * the last login belongs to an earlier day, and shows the bonus calendar. Check starts the work
 * and returns at once; callers poll IsDone, which turns true only after the bonus window closes,
 * when no bonus was received, or when no check was needed. Days roll over at 05:00, because both
 * stored and current times are shifted back five hours before their dates are compared.
 */
using UnityEngine;
using System;

public class LoginBonus
{
	static bool m_done = false;
	static ConnectBase m_Connector = new ConnectBase();

	// ログインボーナスの取得が終わったかどうか
	public static bool IsDone()
	{
		return m_done;
	}

	public static bool Check()
	{
		// Reset so that IsDone reports false until this check completes; on a failed request it
		// stays false and LOGIN_BONUS_TIME is not written, so the next NeedCheck still returns
		// true.
		m_done = false;
		bool bNeedBonus = NeedCheck();
		if (bNeedBonus)
		{
			m_Connector.Request(
				GameGetLoginBonusRequest.Create(),
				(bool success, ServerWebResponse resp) =>
				{
					if( success == true)
					{
						if( NeedLogin() == true)
						{
							Login();
						}


						GameGetLoginBonusResponse res = (GameGetLoginBonusResponse)resp;
						if ((res.received_bonus != null) && (res.received_bonus.seq_no != 0))
						{
							// 獲得ポップアップ
							LoginBonusWindow.Open(res.received_bonus, res.bonus_calendar, () =>
							{
								SingletonBase< Valletor.Scripts.Trackers.ValletorTrackingController>.Instance.trackRewardReceived( "daily_bonus", res.received_bonus.reward_list);
								m_done = true;
							});
						}
						else
						{
							m_done = true;
						}
						
						// 今日チェック済みにしておく
						DateTime dt = TimeUtil.Now;
						PlayerPrefs.SetString("LOGIN_BONUS_TIME", dt.ToString());
					}
				});
		}
		else
		{
			m_done = true;
		}
		return bNeedBonus;
	}

	// ログインしなければいけないかどうか
	public static bool NeedLogin()
	{
		string strLoginTime = PlayerPrefs.GetString("LOGIN_TIME", "NONE");
		if ( strLoginTime != "NONE" )
		{
			DateTime loginTime = DateTime.Parse(strLoginTime);
			// For example, a login stored at 04:30 shifts to 23:30 of the previous day, so a check
			// at 06:00 on the same calendar day sees a later shifted date and returns true.
			return ( loginTime.AddHours(-5).Date < TimeUtil.Now.AddHours(-5).Date ); // 毎日朝5時更新に対応するためAddHoursを入れる
		}
		// A missing key counts as never logged in, so a login is required.
		return true;
	}

	// 今日ログインボーナスを確認する必要があるかどうか
	public static bool NeedCheck()
	{
		string strCheckTime = PlayerPrefs.GetString("LOGIN_BONUS_TIME", "NONE");
		if ( strCheckTime != "NONE" )
		{
			DateTime checkTime = DateTime.Parse(strCheckTime);
			return ( checkTime.AddHours(-5).Date < TimeUtil.Now.AddHours(-5).Date ); // 毎日朝5時更新に対応するためAddHoursを入れる
		}
		return true;
	}

	private static void Login()
	{
		string uuid = PlayerPrefs.GetString("account_id");
		LoginUtil.LoginInfo loginInfo = new LoginUtil.LoginInfo(string.Empty);	// ログイン情報は毎回最新のものを取得する
		
		string snoah_id = string.Empty;
		
		if ( NoahHandler.Instance.enabled )
		{
			snoah_id = NoahUnity.Noah.Instance.GetNoahID();
			// A null id from the handler is replaced with an empty string before the request.
			if ( snoah_id == null ) snoah_id = string.Empty;
		}
		
		m_Connector.Request(
			GameLoginRequest.Create(
				uuid, loginInfo.uuid, loginInfo.hash,
				loginInfo.languageISOCode, loginInfo.platform, loginInfo.device, loginInfo.carrier, loginInfo.platform_id,
				snoah_id),
			(bool success, ServerWebResponse resp) =>
			{
				// The time is recorded and purchase initialization is started whether or not the
				// login succeeded.
				PlayerPrefs.SetString("LOGIN_TIME", DateTime.Now.ToString());

			// InAppPurchase初期化
			SingletonBase<InAppPurchaseControl>.Instance.StartInitialize();

			});
	}
}
