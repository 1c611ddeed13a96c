/// <summary>
/// The fleet's mode starts: each mode hands the frame to its controller. The procedure runs the
/// controller's Exec every frame until the next mode change.
/// </summary>
public partial class FleetSetManager
{
	private void StartController(FleetSetControllerBase controller)
	{
		// Set first, so a mode change made inside Init keeps the newer mode's step.
		this.m_Proc.Func = controller.Exec;
		controller.Init(this);
	}

	private void Init_SELECT_SHIP()
	{
		this.StartController(this.m_Select);
	}

	private void Init_MOVE_SHIP()
	{
		this.StartController(this.m_Move);
	}

	private void Init_BUILD_TEMP()
	{
		this.StartController(this.m_Build);
	}

	private void Init_DRAG_BUILD()
	{
		this.StartController(this.m_DragBuild);
	}

	private void Init_MOVE_TEMP()
	{
		this.StartController(this.m_MoveTemp);
	}

	private void Init_DOCK_OUT()
	{
		this.StartController(this.m_DockOut);
	}

	private void Init_DRAG_DOCK_OUT()
	{
		this.StartController(this.m_DragDockOut);
	}
}
