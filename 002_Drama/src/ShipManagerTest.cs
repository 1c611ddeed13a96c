/*
 * Battle test that passes once the lead ship of the configured player line moves past a given x
 * coordinate. Start runs the shared setup, caches the player's ship-line list and enables
 * checking. Update polls the lead ship's x position each frame, switches to the map scene on the
 * first hit, and reports Pass once the map scene is current.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
///船の動く処理が動いているかを調べるテスト
/// </summary>
public class ShipManagerTest : ShipManagerTestBase
{
	public BTL_SORTIE_LINE_TYPE check_line;// 各船が格納されているライン
	public int check_position_x;			// いつ開始を探すかのX座標

	private bool test_check;
	private bool result;
	private bool test_finish;
	
	/// <summary>
	/// Reflected reference to player 0's private m_line_data. It is read once in Start and reused
	/// every frame.
	/// </summary>
	List<ShipManager.ShipLineData> ship_line_data;
	
	private void Awake()
	{
		this.test_check = false;
		this.result = false;
		this.test_finish = false;
	}
	
	private IEnumerator Start()
	{
		yield return new WaitForSeconds(1.0f);
		yield return StartCoroutine(init_test());

		// Read only after init_test has loaded the battle scene and pressed battle start.
		ship_line_data = (List<ShipManager.ShipLineData>)TestUtil.GetValue<ShipManager>(BtlMain.GetBtlMain().m_player[0].m_ship_manager, "m_line_data");

		this.test_check = true;
	}

	private void Update()
	{
		if(this.test_check)
		{
			foreach(var one_line in ship_line_data)
			{
				if(one_line.m_line_type == check_line)
				{
					var ship_head_posX = one_line.m_ship[0].transform.position.x;

					// The comparison is strict: a head ship exactly at check_position_x does not
					// count.
					if(ship_head_posX > this.check_position_x)
					{
						this.result = true;
						break;
					}
				}
			}
		}
		
		if(this.result)
		{
			// Clearing test_check and result makes the scene change a one-time request.
			this.test_check = false;
			this.result = false;
			this.test_finish = true;
			
			SceneManager.ChangeScene(SceneUtil.GetSceneChangeParam(Scene.map));
		}


		if(SceneManager.CurrentScene.name == "map")
		{
			if(this.test_finish)
			{
				IntegrationTest.Pass(this.gameObject);
			}
		}
	}
}
