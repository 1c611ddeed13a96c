/*
 * Integration test that checks whether hero stats after composition match between the server and
 * the client. Start waits for the network accessor and asks the server to create the material
 * heroes and grant food. It then composes the materials into the first owned hero and predicts the
 * resulting level, ATK, HP and cannon values from that hero's data plus the materials' training
 * exp. Once is_prepared is set, Update compares the predictions with the hero returned by the
 * compose response. The request callbacks hand their results back to Start through error_message,
 * is_great_success and result_hero_data.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Compose;
using UnityEngine;

public class ComposeStatusTest : MonoBehaviour
{
	/// <summary>
	/// One connection object is shared by all three requests: hero creation, food grant and
	/// compose.
	/// </summary>
	private ConnectBase m_connect = new ConnectBase();
	/// <summary>
	/// Written only by a request callback when its request fails. EvalError reads it after each
	/// setup step.
	/// </summary>
	private string error_message = string.Empty;
	/// <summary>
	/// Collects one message per stat that differs between the prediction and the server's result.
	/// </summary>
	private List<string> error_log = new List<string>();
	/// <summary>
	/// Predicted exp after composition. Start writes it, and calcExpectedLevel reads it as the
	/// target for the level search.
	/// </summary>
	private int total_exp;
	/// <summary>
	/// Taken from the compose response. When true, Start scales the exp gained from the materials
	/// before predicting the level.
	/// </summary>
	private bool is_great_success;
	/// <summary>
	/// The first hero in the compose response. Update compares its stats with the expected values
	/// below.
	/// </summary>
	private SvUserHeroData result_hero_data;
	/// <summary>
	/// Together with the next three fields, this holds the client-side prediction at the expected
	/// level.
	/// </summary>
	private int expected_atk;
	private int expected_hp;
	private int expected_cannon_skill;
	private int expected_cannon_interval;
	/// <summary>
	/// Update does nothing until this is set, so the comparisons only run after every expected
	/// value is filled.
	/// </summary>
	private bool is_prepared;

	/// <summary>合成素材に使う英雄ID</summary>
	private int[] compose_mat_hero_id = new int[]
	{
		10201040,
		10201050,
		10201110,
		10201010,
		10201020
	};

	private IEnumerator Start()
	{
		// The accessor's static ReadyToTest flag is polled every 0.2 seconds before any request is
		// sent.
		gameObject.AddComponent<TestNetWorkAccessor>();
		while(!TestNetWorkAccessor.ReadyToTest)
		{
			yield return new WaitForSeconds(0.2f);
		}

		yield return new WaitForSeconds(3);

		// 合成エサとして使う適当な英雄を生成
		yield return StartCoroutine(Connect_CreateHero());
		// EvalError reports a failure but does not stop this coroutine, so the later setup steps
		// still run.
		this.EvalError();

		// フードを追加
		yield return StartCoroutine(Connect_AddFood());
		this.EvalError();

		// 合成前データ用意
		var base_hero = UserDataManager.Heroes.Values.First();
		var sv_hero_rarity = BaseDataManager.GetBaseData().heroRarityList[base_hero.rarity];
		var sv_hero_data = BaseDataManager.GetBaseData().heroList[base_hero.hero_id];

		// 合成
		yield return StartCoroutine(Connect_Compose(UserDataManager.Heroes.Values.First()));

		// クライアント側で合成後経験値を計算する場合の計算方法
		this.total_exp = this.CalcComposeExpResult(base_hero);
		
		if(this.is_great_success)
		{
			Debug.Log( ">>>>>>>>>>>>> 大 成 功 <<<<<<<<<<<<<");
			// Only the exp gained from materials is scaled. For example, with a base exp of 100, a
			// total of 400 and a coefficient of 1.5, the gain of 300 becomes 450, giving 550. The
			// int cast truncates any fraction.
			var get_exp = this.total_exp - base_hero.exp;
			this.total_exp = (int)(get_exp * BaseDataManager.GetDefineData(DefineDataType.GREAT_SUCCESS_COEFFICIENT)) + base_hero.exp;
		}

		// 合成後レベルの計算
		int expected_level = calcExpectedLevel(base_hero, sv_hero_data, sv_hero_rarity);

		// クライアント側で合成後ステータスを計算する場合の計算方法
		this.expected_atk = HeroUtil.GetATK(base_hero.user_hero_id, expected_level);
		// ATK and HP are looked up by user_hero_id, while the cannon values take hero_id, rarity
		// and evolve_count. All four use the predicted level rather than the hero's current level.
		this.expected_hp = HeroUtil.GetHP(base_hero.user_hero_id, expected_level);
		this.expected_cannon_skill = HeroUtil.GetHeroCannonSkillValue(
			base_hero.hero_id, expected_level, base_hero.rarity, base_hero.evolve_count);
		this.expected_cannon_interval = HeroUtil.GetHeroCannonIntervalValue(
			base_hero.hero_id, expected_level, base_hero.rarity, base_hero.evolve_count);

		// Set last, so that Update never compares against half-filled expectations.
		this.is_prepared = true;
	}

	/// <summary>
	/// Once prepared, this re-runs the four comparisons on every frame and reports Pass or Fail
	/// each time.
	/// </summary>
	private void Update()
	{
		if(!this.is_prepared)
		{
			return;
		}
		
		if(this.expected_atk != this.result_hero_data.atk)
		{
			error_log.Add("atkの値が異なっている");
		}
		
		if(this.expected_hp != this.result_hero_data.hp)
		{
			error_log.Add("hpの値が異なっている");
		}

		if(this.expected_cannon_skill != this.result_hero_data.cannon_skill)
		{
			error_log.Add("砲撃技術の値が異なっている");
		}

		if(this.expected_cannon_interval != this.result_hero_data.cannon_interval)
		{
			error_log.Add("砲撃間隔の値が異なっている");
		}

		// Passes only if none of the four comparisons added a message.
		if(this.error_log.Count == 0)
		{
			IntegrationTest.Pass(this.gameObject);
		}
		else
		{
			foreach(var str in this.error_log)
			{
				Debug.LogError(str);
			}

			// Each mismatch is logged separately before a single Fail call with a summary message.
			IntegrationTest.Fail(this.gameObject, "経験値計算結果がサーバ･クライアント間で異なっている");
		}
	}

	/// <summary>合成後の英雄レベルを計算する</summary>
	private int calcExpectedLevel(SvUserHeroData sv_user_hero_data, SvHeroData sv_hero_data, SvHeroRarityData sv_hero_rarity)
	{
		// Starts from the current level, so the result is never below it. If the hero is already
		// at the cap, the loop does not run.
		int expected_level = sv_user_hero_data.level;

		// 合成の結果レベルがingameで計算される場合のsv_useheroの値を計算するロジック
		var level_data = BaseDataManager.GetHeroLevelDataList(sv_hero_data.growth_type);

		// level_data is indexed directly by level number. For example, at level 5 with a cap of
		// 10, req_exp[6]=500 and req_exp[7]=800, a total of 700 passes level 6 and stops at level
		// 7, returning 6.
		for(int i=sv_user_hero_data.level+1; i <= sv_hero_rarity.levelcap; i++)
		{
			// 必要経験値が合成の結果の経験値を超えていたらその前のレベルを超えた経験値として記録
			if(this.total_exp < level_data[i].req_exp)
			{
				expected_level = i - 1;
				break;
			}

			// かつ、LvがレアリティのキャップLvであればキャップLvのLvを加算
			if(i == sv_hero_rarity.levelcap)
			{
				expected_level = sv_hero_rarity.levelcap;
				break;
			}
		}

		return expected_level;
	}

	/// <summary>
	/// Fails the test only when a request callback has left a non-empty message.
	/// </summary>
	private void EvalError()
	{
		if(!string.IsNullOrEmpty(this.error_message))
		{
			IntegrationTest.Fail(this.gameObject, this.error_message);
		}
	}

	private IEnumerator Connect_CreateHero()
	{
		bool wait = true;

		m_connect.Request(
			DbgDbgUserAdditionShortcutRequest.Create(6, this.compose_mat_hero_id),
			(bool success, ServerWebResponse resp) =>
			{
				// wait is cleared before the success check, so the polling loop ends on failure as
				// well.
				wait = false;
				if(!success)
				{
					this.error_message = "合成エサ英雄生成　通信失敗";
					return;
				}
			});

		// The coroutine yields one frame at a time until the callback runs.
		while( wait ){ yield return null; }
	}
	
	private IEnumerator Connect_AddFood()
	{
		bool wait = true;
		// Amount of food granted through the debug user-data request under the "food" key.
		const int food_num = 1000000;

		m_connect.Request(
			DbgDbgUserDataRequest.Create("food", food_num, string.Empty),
			(bool success, ServerWebResponse resp) =>
			{
				wait = false;
				if(!success)
				{
					this.error_message = "フード付与　通信失敗";
					return;
				}
			});

		while( wait ){ yield return null; }
	}

	/// <summary>合成実行</summary>
	private IEnumerator Connect_Compose(SvUserHeroData base_hero)
	{
		bool wait = true;
		// Collects every owned hero whose hero_id is in compose_mat_hero_id, including any copies
		// the user already had, not only the ones just created.
		var mat_heroes_id = UserDataManager.Heroes.Values
			.Where(i => this.compose_mat_hero_id.Any(mat => mat == i.hero_id))
			.Select(i => i.user_hero_id).ToArray();

		m_connect.Request(
			GameCombineRequest.Create(
				base_hero.user_hero_id,
				mat_heroes_id,
				new int[0],
				new int[0],
				0,
				0),
			(bool success, ServerWebResponse resp) =>
			{
				if(success)
				{
					// wait is cleared only in the success branch.
					wait = false;
					var casted_resp = (GameCombineResponse)resp;

					// The response flags a great success with the value 1.
					this.is_great_success = casted_resp.is_great_success == 1;
					this.result_hero_data = casted_resp.hero[0];
				}
				else
				{
					this.error_message = "合成　通信失敗";
				}
			});
		while(wait){yield return null; }		
	}

	/// <summary>クライアント側で合成後経験値を下記計算式で出す場合は、計算結果が正しいか確認するため、このメソッドを使う</summary>
	private int CalcComposeExpResult(SvUserHeroData hero)
	{
		// Uses the same hero_id filter as Connect_Compose. The predicted exp is the base hero's
		// exp plus the total training exp that ComposeUtil gives for those heroes.
		var mat_heroes = UserDataManager.Heroes.Values.Where(i => this.compose_mat_hero_id.Any(mat => mat == i.hero_id)).ToArray();
		int result = hero.exp + ComposeUtil.GetTrainingTotalExp(mat_heroes, null);

		return result;
	}
}
