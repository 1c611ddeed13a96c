/// <summary>
/// What a window tells its opener: that it opened, and with which reply it closed. The delegates are
/// never null. Reply's positive aliases (OK, YES, Yes, Positive, Confirm, BUTTON_0, CONFIRM_OK) are
/// all Accept.
/// </summary>
public class WindowResponse
{
	public enum Reply
	{
		Accept,
		Deny,
		Cancel,
		UseCp,
		UsePotion,

		OK = Accept,
		YES = Accept,
		Yes = Accept,
		Positive = Accept,
		Confirm = Accept,
		BUTTON_0 = Accept,
		CONFIRM_OK = Accept,
	}

	public System.Action eventOpend = delegate { };
	public System.Action<Reply> eventClosed = delegate { };
}
