/*
 * Battle test that polls the player's ship lines and passes once the lead ship of the configured
 * line lies inside an x-coordinate window. Start runs the shared setup and waits a configurable
 * time before Update begins checking. A hit switches to the map scene, and Pass is reported once
 * that scene is current.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 十字航マルチが辻回避を押して最初の船の所定の場所に
/// 到達しているかを確認するテスト
/// </summary>
public class ShipManagerJusoukouMulti : ShipManagerTestBase
{
	public BTL_SORTIE_LINE_TYPE check_line;// 各船が格納されているライン
	public int check_position_x;			// 走らせる船のX座標いつ開始を探すかのX座標
	public int check_position_dont_move_x;	// 走らせる船がこのX座標を超えたら終了
	
	private bool test_check;
	private bool result;
	private bool test_finish;

	public float wait_time = 7f;

	private IEnumerator Start()
	{
		yield return StartCoroutine(init_test());

		yield return new WaitForSeconds(0.5f); // 送られてくる船情報とUIのactive関係

		yield return new WaitForSeconds(wait_time);

		// Update ignores the ship lines until this is set after the waits.
		this.test_check = true;
	}
	
	private void Update()
	{
		if(this.test_check)
		{
			// Reads the private m_line_data list of player 0's ship manager by reflection on every
			// checking frame.
			var ship_line_data = (List<ShipManager.ShipLineData>)TestUtil.GetValue<ShipManager>(BtlMain.GetBtlMain().m_player[0].m_ship_manager, "m_line_data");

			foreach(var one_line in ship_line_data)
			{
				if(one_line.m_line_type == check_line)
				{
					var ship_head_posX = one_line.m_ship[0].transform.position.x;

					// Both bounds are strict. With check_position_x 10 and
					// check_position_dont_move_x 50, a head ship at x=30 counts, while one at x=10
					// or x=50 does not.
					if(ship_head_posX > this.check_position_x)
					{
						if(one_line.m_ship[0].transform.position.x < check_position_dont_move_x)
						{
							this.result = true;
							break;
						}
					}
				}
			}
		}
		
		if(this.result)
		{
			// Checking stops and result is cleared, so the scene change is requested only once.
			this.test_check = false;
			this.result = false;
			this.test_finish = true;
			
			SceneManager.ChangeScene(SceneUtil.GetSceneChangeParam(Scene.map));
		}


		// Pass is reported on every frame once the map scene is current after a hit.
		if(SceneManager.CurrentScene.name == "map")
		{
			if(this.test_finish)
			{
				IntegrationTest.Pass(this.gameObject);
			}
		}
	}

}
