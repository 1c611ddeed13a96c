/// <summary>
/// A one-step state machine: Func is the current step, run by Execute (usually once a frame);
/// a step moves on by setting Func to the next one.
/// </summary>
public class Procedure
{
	public System.Action Func { get; set; }

	public Procedure() { }

	public Procedure(System.Action func) { Func = func; }

	/// <summary>
	/// Sets the step and runs it at once.
	/// </summary>
	public System.Action FuncExec
	{
		set
		{
			Func = value;
			Execute();
		}
	}

	public void Execute()
	{
		if (Func != null) Func();
	}
}
