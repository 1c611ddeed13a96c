/*
 * Battle test that checks whether a ship's contact with another ship is reported. After the shared
 * battle setup, it resolves both configured ships. The first clash event on the source ship marks
 * success only if the ship it hit is the configured target, and then ends the test.
 */
using UnityEngine;
using System;

/// <summary>
/// 船同士の接触している状態を拾えるかテストするテスト
/// </summary>
public class ShipManagerHitCheckTest : ShipManagerTestBase
{
	[Serializable]
	private class Condition
	{
		[SerializeField] private CheckShip src_ship_data;		// 衝突した船
		[SerializeField] private CheckShip dst_ship_data;		// 衝突の受け手の船

		public CheckShip SrcShipData { get { return this.src_ship_data; } }
		public CheckShip DstShipData { get { return this.dst_ship_data; } }
	}

	// テストの条件
	[SerializeField] private Condition condition;

	private System.Collections.IEnumerator Start()
	{
		yield return StartCoroutine(this.init_test());

		// Waits while the battle's mode value is below 4. The loop also ends if BtlMain becomes
		// null.
		while(BtlMain.GetBtlMain() != null && (int)BtlMain.GetBtlMain().m_mode < 4)
		{
			yield return null;
		}

		var src_ship = this.convertToShip(this.condition.SrcShipData);
		var dst_ship = this.convertToShip(this.condition.DstShipData);

		// The handler stays subscribed, so each later clash rewrites is_success and calls end_test
		// again.
		src_ship.eventClashed += (clash_ship) =>
			{
				this.is_success = clash_ship == dst_ship;
				this.end_test();
			};
	}

}
