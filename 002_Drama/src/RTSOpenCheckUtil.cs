/*
 * Provides coroutine helpers that RTSOpenCheck-style tests use to move through map screens with
 * ButtonClickUtil clicks and fixed waits. skip_hub flips the map's quest-skip flag around a
 * sequence of area, detail and start clicks. open_treasure and skip_drama press dialog or skip
 * buttons and then wait. open_ingame_tutorial sends a debug request and finishes once its callback
 * runs.
 */
using System.Collections;
using System.Collections.Generic;
using MapResource;
using MapSettings;
using MapConf;
using UnityEngine;
using SubStage;

/// <summary>
/// UTSクエストOpenチェックユーティリティ.
/// </summary>
public class RTSOpenCheckUtil : MonoBehaviour
{
	public bool exist_drama = true; // クエスト開始時にドラマがあるか.
	
	/// <summary>
	/// ハブステージまではスキップ.
	/// </summary>
	/// <returns>The hub.</returns>
	/// <param name="area_index">Area index.</param>
	/// <param name="hub_id">Hub identifier.</param>
	/// <param name="quest_cell_index">Quest cell index.</param>
	protected IEnumerator skip_hub(int area_index, int hub_id, int quest_cell_index)
	{ 
		// クエストスキップ
		SingletonBase<MapMain>.Instance.m_quest_skip = !SingletonBase<MapMain>.Instance.m_quest_skip;
		// 海域選択
		ButtonClickUtil.OnClickQuestOpen(area_index, hub_id);
		yield return new WaitForSeconds(0.5f);
		// クエスト選択
		ButtonClickUtil.OnClickQuestDetailOpen(quest_cell_index);
		yield return new WaitForSeconds(0.5f);
		
		// クエストスタート
		ButtonClickUtil.OnClickQuestDetailStart(quest_cell_index);
		yield return new WaitForSeconds(0.5f);
		// クエストスキップ
		SingletonBase<MapMain>.Instance.m_quest_skip = !SingletonBase<MapMain>.Instance.m_quest_skip;
	}
	
	/// <summary>
	/// 宝箱を空ける.
	/// </summary>
	protected IEnumerator open_treasure(int area_index, int hub_id)
	{
		// 海域選択
		ButtonClickUtil.OnClickQuestOpen(area_index, hub_id);
		yield return new WaitForSeconds(2.0f);
		
		// ボタン押下
		ButtonClickUtil.OnClickConfirmDialogOK();
		yield return new WaitForSeconds(7.0f);
		
		// 世界投資ポイント抽選演出.
		if(ButtonClickUtil.OnClickSystemDialogOK()) {
			yield return new WaitForSeconds(1.0f);
		}
	}
	
	/// <summary>
	/// ドラマスキップ.
	/// </summary>
	/// <returns>The drama.</returns>
	protected IEnumerator skip_drama()
	{
		// スキップ	
		ButtonClickUtil.OnClickDramaSkip();
		// A fixed 10-second wait follows the skip click, whether or not the click found a skip
		// button.
		yield return new WaitForSeconds(10.0f);
	}
	
	protected IEnumerator open_ingame_tutorial()
	{
		bool is_done = false;
		ConnectBase connect_base = new ConnectBase();
		connect_base.Request( 
			DbgDbgUserIngameTutorialRequest.Create( 0 ),
			( success, resp ) => {
				is_done = true;
			}
		);
		while ( !is_done ) {
			yield return null;
		}
	}
}
