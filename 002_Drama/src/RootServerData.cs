/// <summary>
/// One entry of the root URL list: a region id and the root URL of that region's server.
/// </summary>
public class RootServerData
{
	public string regionId;
	public string rootUrl;
}
