/// <summary>
/// One victory condition of a formation: the kind of target, the ship's index in the formation
/// and the target's index on that ship (-1 where the kind needs none).
/// </summary>
[System.Serializable]
public class BtlVictoryConditionData
{
	public VICTORY_CONDITION_TGT_TYPE tgt_type;
	public int ship_index;
	public int index;

	public BtlVictoryConditionData()
	{
	}

	public BtlVictoryConditionData(VICTORY_CONDITION_TGT_TYPE tgt_type, int ship_index, int index)
	{
		this.tgt_type = tgt_type;
		this.ship_index = ship_index;
		this.index = index;
	}
}
