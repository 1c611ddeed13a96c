/// <summary>
/// Table record of a crew look (key: crew type and visual id): which set of lines it speaks.
/// </summary>
public class CrewVisualData : PairIdRecord
{
	public int serif_set_id;
}
