/// <summary>
/// Table record of a crew look, found by crew type and visual id (CrewVisualData.txt).
/// </summary>
public class CrewVisualData : PairIdRecord
{
	public int serif_set_id;	// set of the crew's lines on the island
}
