/*
 * Holds one grid cell's movement flags, height and ship/ocean type, and writes or reads them as a
 * fixed sequence of values.
 */
using UnityEngine;

// セルデータ
public class ShipCell : CellBase
{
	public bool m_pass_flg;
	public bool m_jump_up;
	public bool m_jump_down;
	public bool m_landing;
	public int m_height_level;
	public float m_height;
	public ShipCellType m_cell_type;	// 船か海か

	public ShipCell()
	{
		Init();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public override void Init()
	{
		m_pass_flg = false;
		m_jump_up = false;
		m_jump_down = false;
		m_landing = false;
		m_height_level = 0;
		m_height = 0f;
		m_cell_type = ShipCellType.Ship;
	}

	// ファイル書き込み
    public override void TextWrite(TextWriter tw)
    {
		// The write order here must match TextRead field for field; booleans are stored as 1 or 0.
		tw.WriteInt32(m_pass_flg ? 1 : 0);
		tw.WriteInt32(m_jump_up ? 1 : 0);
		tw.WriteInt32(m_jump_down ? 1 : 0);
		tw.WriteInt32(m_landing ? 1 : 0);
		tw.WriteInt32(m_height_level);
		tw.WriteFloat(m_height);
		tw.WriteInt32((int)m_cell_type);
    }

	// ファイル読み込み
    public override void TextRead(TextReader tr)
    {
		// Any stored value other than 1 reads back as false.
		this.m_pass_flg = tr.ReadInt32() == 1 ? true : false;
		this.m_jump_up = tr.ReadInt32() == 1 ? true : false;
		this.m_jump_down = tr.ReadInt32() == 1 ? true : false;
        this.m_landing = tr.ReadInt32() == 1 ? true : false;
        this.m_height_level = tr.ReadInt32();
        this.m_height = tr.ReadFloat();
		// The type is stored as its integer value, so reordering ShipCellType members changes what
		// saved files mean.
		m_cell_type = (ShipCellType)tr.ReadInt32();
    }
    
	// 船セルか？
    public bool IsShip
    {
		get { return m_cell_type == ShipCellType.Ship; }
    }

	// 海セルか？
    public bool IsOcean
    {
		get { return m_cell_type == ShipCellType.Ocean; }
    }
}
