/// <summary>
/// The ad-banner service's handler on the resident root. It stays disabled unless the server's
/// functions turn it on; once on, it connects (the ad stand-in answers at once).
/// </summary>
public class NoahHandler : SingletonBase<NoahHandler>
{
	public static bool connected = false;

	void OnEnable()
	{
		connected = true;
	}
}
