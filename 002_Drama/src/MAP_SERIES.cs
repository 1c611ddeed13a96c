/// <summary>
/// Map series, by their MapSeries table id: 1 is the main story's chapters, 2 the events.
/// </summary>
public enum MAP_SERIES
{
	NORMAL	= 1,
	EVENT	= 2,
}
