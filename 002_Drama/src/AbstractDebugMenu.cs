  /*
   * Base class for the debug menu screens. Each subclass draws itself in OnGUI, gives its name,
   * and reports its own DebugState plus the state to return to. Begin and End are optional hooks
   * with empty defaults. The Rect helpers pass straight to the DebugManager singleton, so menus
   * share one place for layout math.
   */
  using UnityEngine;


public abstract class AbstractDebugMenu
{
  /// <summary>
  /// The manager is looked up from the singleton on every access and is never cached in the menu.
  /// </summary>
  protected DebugManager manager                                                                                           {
    get
    {
      return SingletonBase<DebugManager>.Instance;
    }
  }

  public virtual void Begin()
  {
  }

  public virtual void End()
  {
  }

  public abstract void OnGUI();

  public abstract string GetMenuName();

  public abstract DebugState ThisState();

  public abstract DebugState PrevState();

  protected Rect GetRect(float x, float y, float width, float height)
  {
    return manager.GetRect(x, y, width, height);
  }

  protected Rect GetRectBasedOnScreenSize(float screen_width, float x, float screen_height, float y)
  {
    return manager.GetRectBasedOnScreenSize(screen_width, x, screen_height, y);
  }

  protected Rect GetRectBasedOnScreenSize(float screen_width, float x, float screen_height, float y, float width, float height)
  {
    return manager.GetRectBasedOnScreenSize(screen_width, x, screen_height, y, width, height);
  }
}
