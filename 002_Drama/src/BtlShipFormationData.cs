/// <summary>
/// Table record of a battle formation, found by formation id (BtlShipFormationData.txt): its code
/// name, start position (init_x, init_y on the sea plane) and heading, its ships and its victory
/// conditions. The formation editor also writes it as one value a line (TextWrite, TextRead).
/// </summary>
public class BtlShipFormationData : BinaryData
{
	public string code_name;
	public float init_x;
	public float init_y;
	public float init_dir;
	public BtlShipFormationOneData[] ship_formation_one;
	public BtlVictoryConditionData[] victory_conditions;

	public BtlShipFormationData()
	{
	}

	public BtlShipFormationData(IdKey key, string code_name, float init_x, float init_y, float init_dir,
		BtlShipFormationOneData[] ship_formation_one, BtlVictoryConditionData[] victory_conditions)
	{
		this.key = key;
		this.code_name = code_name;
		this.init_x = init_x;
		this.init_y = init_y;
		this.init_dir = init_dir;
		this.ship_formation_one = ship_formation_one;
		this.victory_conditions = victory_conditions;
	}

	/// <summary>
	/// Id, code name, start position and heading, then the ship count and each ship, then the
	/// condition count and each condition.
	/// </summary>
	public void TextWrite(TextWriter tw)
	{
		tw.WriteInt32(key.id);
		tw.WriteString(code_name);
		tw.WriteFloat(init_x);
		tw.WriteFloat(init_y);
		tw.WriteFloat(init_dir);

		BtlShipFormationOneData[] ones = ship_formation_one ?? new BtlShipFormationOneData[0];
		tw.WriteInt32(ones.Length);
		foreach (BtlShipFormationOneData one in ones)
		{
			tw.WriteInt32(one.file_id);
			tw.WriteInt32(one.placement_id);
			tw.WriteFloat(one.x);
			tw.WriteFloat(one.y);
		}

		BtlVictoryConditionData[] conds = victory_conditions ?? new BtlVictoryConditionData[0];
		tw.WriteInt32(conds.Length);
		foreach (BtlVictoryConditionData cond in conds)
		{
			tw.WriteInt32((int)cond.tgt_type);
			tw.WriteInt32(cond.ship_index);
			tw.WriteInt32(cond.index);
		}
	}

	/// <summary>
	/// Reads what TextWrite wrote, in the same order.
	/// </summary>
	public void TextRead(TextReader tr)
	{
		key = new IdKey(tr.ReadInt32());
		code_name = tr.ReadString();
		init_x = tr.ReadFloat();
		init_y = tr.ReadFloat();
		init_dir = tr.ReadFloat();

		ship_formation_one = new BtlShipFormationOneData[tr.ReadInt32()];
		for (int i = 0; i < ship_formation_one.Length; i++)
		{
			int file_id = tr.ReadInt32();
			int placement_id = tr.ReadInt32();
			float x = tr.ReadFloat();
			float y = tr.ReadFloat();
			ship_formation_one[i] = new BtlShipFormationOneData(file_id, placement_id, x, y);
		}

		victory_conditions = new BtlVictoryConditionData[tr.ReadInt32()];
		for (int i = 0; i < victory_conditions.Length; i++)
		{
			VICTORY_CONDITION_TGT_TYPE tgt_type = (VICTORY_CONDITION_TGT_TYPE)tr.ReadInt32();
			int ship_index = tr.ReadInt32();
			int index = tr.ReadInt32();
			victory_conditions[i] = new BtlVictoryConditionData(tgt_type, ship_index, index);
		}
	}
}
