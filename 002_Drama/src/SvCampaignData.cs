/// <summary>
/// A running campaign: its id, type, period (start, end as server times), text and four type-
/// specific parameters.
/// </summary>
public class SvCampaignData
{
	public int campaign_id;
	public long start;
	public long end;
	public string text;
	public int type;
	public int param1;
	public int param2;
	public int param3;
	public int param4;
}
