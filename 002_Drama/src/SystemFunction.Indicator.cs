// The busy indicator of SystemFunction, apart because it needs the Spinner.
public static partial class SystemFunction
{
	// Shows not yet matched by a hide; the spinner stays up while any is open.
	private static int s_indicator_count;

	public static void ShowIndicator(bool show, Spinner.Msg msg)
	{
		if (show)
		{
			s_indicator_count++;
			if (Spinner.Instance != null) Spinner.Activate(msg);
		}
		else
		{
			if (s_indicator_count > 0) s_indicator_count--;
			if (s_indicator_count == 0 && Spinner.Instance != null) Spinner.Deactivate();
		}
	}

	/// <summary>Hides the indicator whatever shows are open (after a connection error).</summary>
	public static void ClearIndicator()
	{
		s_indicator_count = 0;
		if (Spinner.Instance != null) Spinner.Deactivate();
	}
}
