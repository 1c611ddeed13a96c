/// <summary>
/// What an access manager needs from the object that does the HTTP work for one server: take a
/// request (false while it is still busy with another) and abort one.
/// </summary>
public interface IServerWebAccessControl
{
	bool Receive(ServerWebRequest oWebRequest);

	void Abort(ServerWebRequest oWebRequest);
}
