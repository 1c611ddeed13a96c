/*
 * Test helper component that raises a user landmark one step through the game API and reports
 * completion through isDone. UpGradeLandmark looks the landmark up by id in
 * UserDataManager.Landmarks. At level 10 it finishes at once, and if no landmark is found it
 * inserts one through the debug API. Otherwise it sends an upgrade, whose callback chains an
 * immediate-build request paid with the cost from ImmediateBuildCost.
 */
using UnityEngine;

public class TestLandmarkUpgradeUtil : UnityEngine.MonoBehaviour
{
	private long[] user_ship_id;
	private int[] sortie_index;
	private int helper_id;

	// 接続状態
	private bool connect_ok = false;
	private int target_user_hero_data_exp = 0;

	/// <summary>
	/// Set by UpGradeLandmark and read by both callbacks and by ImmediateBuildCost, so it must stay
	/// unchanged until the request chain has completed.
	/// </summary>
	private SvLandmarkAllData target_landmark_all_data;


	// 通信
	private ConnectBase m_Connector = new ConnectBase();

	/** 処理が終わったかどうか */
	public bool isDone { get { return connect_ok; } }

	/**
	 * ランドマーク育てる
	 */
	public void UpGradeLandmark(int landmark_id)
	{		
		// どういう仕様化よくわからないが
		// upgradeの内部に、研究、アップグレードの二つが存在するみたいなので、
		// レベル上げが出来る場合は、余計なことはする必要なし。
		connect_ok = false;
		// Cleared on each call so that a landmark found by an earlier call is not reused when this
		// id is absent.
		target_landmark_all_data = null;


		foreach (var landmarkAllData in UserDataManager.Landmarks.Values)
		{
			if (landmark_id == landmarkAllData.landmark_id)
			{
				target_landmark_all_data = landmarkAllData;
				break;
			}
		}

		// もしレベルが10だった場合（10で打ち止め）, 通信処理を行わずに関数を抜ける
		if (target_landmark_all_data != null && target_landmark_all_data.level == 10)
		{
			Debug.LogWarning("ランドマークレベルが10になっています.アップグレード処理は行いません");
			connect_ok = true;
			return;
		}


		// 取得できなかった場合は、dbgapiでランドマークを作る
		if (target_landmark_all_data == null)
		{
			// isDone turns true only if this insert succeeds; no upgrade or immediate build
			// follows it.
			m_Connector.Request(
				DbgDbgUserLandmarkRequest.Create(landmark_id, 1, "false", "insert"),
				(success, res) => { if (success) connect_ok = true; },
				false,
				true);
		}
		else
		{
			// ランドマークレベルアップ
			m_Connector.Request(
				GameUpgradeUserLandmarkRequest.Create(target_landmark_all_data.user_landmark_id),
				this.CallbackUpgradeLandmark,
				false,
				true);
		}
	}

	// upgradeレスポンス確認して,即建に進む
	private void CallbackUpgradeLandmark(bool success, ServerWebResponse res)
	{
		if (success)
		{
			int moneyCost = ImmediateBuildCost();

			// 即建
			m_Connector.Request(
				GameImmediateBuildUserLandmarkRequest.Create(target_landmark_all_data.user_landmark_id, moneyCost),
				CallbackImmediateBuildLandmark,
				false,
				true);
		}
		else
		{
			IntegrationTest.Fail(gameObject, "ランドマークアップグレード失敗");
		}

	}

	// 即建レスポンス確認する
	private void CallbackImmediateBuildLandmark(bool success, ServerWebResponse res)
	{
		if (success)
		{
			connect_ok = true;
		}
		else
		{
			IntegrationTest.Fail(gameObject, "ランドマーク即建失敗");
		}
	}

	// 即建に必要なダイヤモンドの計算
	private int ImmediateBuildCost()
	{
		// The cost is the build time of the landmark's current level in master data, converted by
		// ResourceConsumeManager with ExchangeType.TIME.
		SvLandmarkData landmarkData = BaseDataManager.GetBaseData().landmarkList[target_landmark_all_data.landmark_id];
		SvLandmarkAllData userLandmarkData = UserDataManager.Landmarks[target_landmark_all_data.user_landmark_id];

		// 建設にかかる時間
		float limit = (float)landmarkData.level[userLandmarkData.level].time;

		// 建設にかかる時間で、即完成にかかるお金を計算する（クライアント側は時間単位で扱うので注意
		int result = ResourceConsumeManager.GetExchangeResult(ExchangeType.TIME, limit);

		return result;

	}


}
