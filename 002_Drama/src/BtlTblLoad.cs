/*
 * Lists the tables the battle needs, mapping each table name to its record type for the
 * DataTableLoader base. It publishes the live loader through the static Instance from Awake until
 * that loader is destroyed.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The record tables the battle uses; the battle scene waits on the one loader (Instance).
/// </summary>
public class BtlTblLoad : DataTableLoader
{
	private static readonly Dictionary<string, Type> s_define = new Dictionary<string, Type>
	{
		{ "AttackData", typeof(AttackData) },
		{ "AttackHitData", typeof(AttackHitData) },
		{ "AttackFlyData", typeof(AttackFlyData) },
		{ "EffectPlayData", typeof(EffectPlayData) },
		{ "BtlCameraData", typeof(BtlCameraData) },
		{ "BtlMotionData", typeof(BtlMotionData) },
		{ "StatusChangeData", typeof(StatusChangeData) },
		{ "RecoverData", typeof(RecoverData) },
		{ "ShipObjectTrapData", typeof(ShipObjectTrapData) },
		{ "ShipObjectRamData", typeof(ShipObjectRamData) },
		{ "ClShipCannonData", typeof(ClShipCannonData) },
	};

	public static BtlTblLoad Instance { get; private set; }

	public override Dictionary<string, Type> DataDefine { get { return s_define; } }

	protected override void Awake()
	{
		base.Awake();
		Instance = this;
	}

	protected override void OnDestroy()
	{
		// Clears Instance only when this object is the current one, so destroying an older loader
		// leaves a newer one in place.
		if (Instance == this) Instance = null;
		base.OnDestroy();
	}
}
