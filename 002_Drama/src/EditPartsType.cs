/// <summary>
/// Kinds of list rows the formation editor's parts pool holds; the value is the index of the
/// pool's entry (EditPartsPool's m_pool_data).
/// </summary>
public enum EditPartsType
{
	FORMATION_PARTS = 0,
	PLACEMENT_PARTS = 1,
	VICTORY_COND_PARTS = 2,
}
