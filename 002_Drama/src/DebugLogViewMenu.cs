  /*
   * Debug menu entry for the log viewer. It draws nothing itself; Begin and End switch the
   * DebugLogView singleton on and off, which also locks and unlocks UI touch.
   */
  using UnityEngine;


  public class DebugLogViewMenu : AbstractDebugMenu
  {
    public DebugLogViewMenu()
    {
    }

    public override void OnGUI()
    {
    }

    public override string GetMenuName()
    {
      return "LOG View";
    }

    public override DebugState ThisState()
    {
      return DebugState.LogView;
    }

    public override DebugState PrevState()
    {
      return DebugState.Top;
    }

    public override void Begin()
    {
      SingletonBase<DebugLogView>.Instance.Enable(true);
      // Panelの表示
      base.Begin();
    }

    public override void End()
    {
      SingletonBase<DebugLogView>.Instance.Enable(false);
      // Panelの非表示
      base.End();
    }
  }
