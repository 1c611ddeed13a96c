/// <summary>
/// Table record of a map series (MapSeries.txt; MAP_SERIES numbers some of them): the areas it
/// lists, in the order the map lays them out (an area's block index is its place here).
/// </summary>
public class MapSeries : BinaryData
{
	public int[] area_ids;

	public int[] GetIds()
	{
		return area_ids ?? new int[0];
	}
}
