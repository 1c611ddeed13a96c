using System.Collections;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 船同士の衝突判定がきちんと動いているかを調べるテスト
/// </summary>
public class ShipManagerPosCheckTest : ShipManagerTestBase
{
	private const float STOPED_OK_RANGE = 5f;

	#if true
	[Serializable]
	private class DeadLine
	{
		[SerializeField] private PLAYER_TYPE player_type;
		[SerializeField] private BTL_SORTIE_LINE_TYPE line_type;

		public PLAYER_TYPE PlayerType { get { return this.player_type; } }
		public BTL_SORTIE_LINE_TYPE LineType { get { return this.line_type; } }
	}
	#endif //Difinition

	[Serializable]
	private class Condition
	{
		#region Fields
		[SerializeField] private CheckShip src_ship_data;		// 救助する船
		[SerializeField] private CheckShip dst_ship_data;		// 待機している船
		[SerializeField] private DeadLine[] dead_lines;
		[SerializeField] private bool is_move_chk;		//チェックモードフラグ
		#endregion

		#region Propertys
		public CheckShip SrcShipData { get { return this.src_ship_data; } }
		public CheckShip DstShipData { get { return this.dst_ship_data; } }
		public DeadLine[] DeadLines { get { return this.dead_lines; } }
		public bool IsMoveChk { get { return this.is_move_chk; } }
		#endregion
	}

	// テストの条件
	[SerializeField] private Condition condition;
	
	#region SourceCodes
	private System.Collections.IEnumerator Start()
	{
		yield return StartCoroutine(init_test());

		yield return new WaitForSeconds(5); // 送られてくる船情報とUIのactive関係

		DeadLines();

		var src_ship = this.convertToShip(this.condition.SrcShipData);
		var dst_ship = this.convertToShip(this.condition.DstShipData);

		//チェックモードがオンになっていたら
		if(this.condition.IsMoveChk)
		{
			// 救助船が止まったイベントが来たら通知してもらえるように
			src_ship.eventStoped += () =>
				{
					var src_ship_position = src_ship.GetHeadPosition();
					var dst_ship_position = dst_ship.GetHeadPosition();

					var vec = dst_ship_position - src_ship_position;
					var len = vec.sqrMagnitude;

					this.is_success = (len <= 25);

					this.end_test();////一定距離動いたらマップシーンにテストを終了する
				};
		}
		else
		{
			var is_moved = false;
			// 救助船が動き始めたのイベントが来たら失敗通知してもらえるように
			src_ship.eventMoveStart += (pos) =>
				{
					is_moved = true;
					this.is_success = false;
					this.end_test();
				};
			
			//一定時間待って問題なかったら終了する

			yield return new WaitForSeconds(3);

			if(is_moved)
			{
				yield break;
			}

			this.is_success = true;
			this.end_test();
		}
	}

    void DeadLines()
    {
		var dead_lines = this.condition.DeadLines;
        
        if(dead_lines.Any())
        {
            foreach(var i in dead_lines)
            {
                DeadLineOne(i);
            }
        }
    }

    void DeadLineOne(DeadLine dead_line)
    {
        var line_checks = (List<ShipManager.ShipLineData>)TestUtil.GetValue<ShipManager>(BtlMain.GetBtlMain().m_player[(int)dead_line.PlayerType].m_ship_manager, "m_line_data");
        foreach(var i in line_checks)
        {
            if(i.m_line_type == dead_line.LineType)
            {
                foreach(var j in i.m_ship)
                {
                    if(j.IsLive())
                    {
                        j.DebugDead();
                    }
                }
            }
        }
    }
	#endregion   
}
