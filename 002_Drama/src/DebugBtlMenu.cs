/*
 * Battle debug menu that flips static test flags on BtlDef, cycles a debug ocean model choice and
 * takes a PvP user id. All of these are kept in static fields, so other code can read them without
 * a menu instance. Nothing is drawn while a BtlMain object exists.
 */
using UnityEngine;
using Valletor.Misc;

/// <summary>
/// 戦闘のデバッグ表示・設定用
/// </summary>
public class DebugBtlMenu : AbstractDebugMenu
{
  /// <summary>
  /// Index into s_ocean_type; 0 ("None") means no override, which UseDebugOceanMdl reports as
  /// false.
  /// </summary>
  private static int s_ocean_id = 0;

  private static string[]             s_ocean_type = new string[] {
    "None",
    "01_01",
    "03_01",
    "05_01",
    "06_01"
  };

  /// <summary>
  /// Parsed from s_debug_pvp_user_str every frame, with -1 passed to ToInt as its default.
  /// </summary>
  public static int      s_debug_pvp_user_id = -1;

  public static string   s_debug_pvp_user_str = string.Empty;

  public DebugBtlMenu()
  {
  }

  public static bool UseDebugOceanMdl {
    get {
      return 0 != s_ocean_id;
    }
  }

  public static string DebugOceanMdl {
    get {
      // Example: with s_ocean_id at 2, this yields "_other_rtsarea_ocean_03_01_".
      return string.Format("_other_rtsarea_ocean_{0}_", s_ocean_type[s_ocean_id]);
    }
  }

  public override void OnGUI()
  {
    BtlMain btl_main = BtlMain.GetBtlMain();
    // A Unity object tests true when it exists, so the menu returns early whenever a battle is
    // running.
    if (btl_main) {
      return;
    }
    int btn_w = 120;
    int btn_h = 60;

    {
      int col_n = 0;
      int row_n = 0;

      GUIScaler scaler = GUIScaler.Instance;

      // Buttons sit on a grid where x is 50 plus column times (btn_w + 20) and y is 50 plus row
      // times (btn_h + 40). For example, the second button on row 0 starts at x 190, and row 1
      // starts at y 150, before the scaler adjusts them.
      if (GUI.Button(scaler.GetRect(50 + col_n++ * (btn_w + 20), 50 + (btn_h + 40) * row_n, btn_w, btn_h), "TARU_MDL : " + BtlDef.TEST_TARU_MODEL)) {
        BtlDef.TEST_TARU_MODEL = !BtlDef.TEST_TARU_MODEL;
      }

      if (GUI.Button(scaler.GetRect(50 + col_n++ * (btn_w + 20), 50 + (btn_h + 40) * row_n, btn_w, btn_h), "REPLAY : " + BtlDef.TEST_REPLAY)) {
        BtlDef.TEST_REPLAY = !BtlDef.TEST_REPLAY;
      }
      
      col_n = 0;
      row_n++;

      if (GUI.Button(scaler.GetRect(50 + col_n++ * (btn_w + 20), 50 + (btn_h + 40) * row_n, btn_w, btn_h), "OCEAN : " + s_ocean_type[s_ocean_id])) {
        // Steps through the five ocean entries and wraps back to "None" after the last one.
        s_ocean_id++;
        if(s_ocean_id >= s_ocean_type.Length) {
          s_ocean_id = 0;
        }
      }
      
      col_n = 0;
      row_n++;

      if (GUI.Button(scaler.GetRect(50 + col_n++ * (btn_w + 20), 50 + (btn_h + 40) * row_n, btn_w, btn_h), "AUTO_FORM:" + BtlDef.TEST_FORCE_SHIPFORM)) {
        BtlDef.TEST_FORCE_SHIPFORM = !BtlDef.TEST_FORCE_SHIPFORM;
      }

      if (GUI.Button(scaler.GetRect(50 + col_n++ * (btn_w + 20), 50 + (btn_h + 40) * row_n, btn_w, btn_h), "ITEMGET:" + BtlDef.TEST_FORCE_ITEMGET)) {
        BtlDef.TEST_FORCE_ITEMGET = !BtlDef.TEST_FORCE_ITEMGET;
      }

      if (GUI.Button(scaler.GetRect(50 + col_n++ * (btn_w + 20), 50 + (btn_h + 40) * row_n, btn_w, btn_h), "RESULT_TEST : " + BtlDef.TEST_RESULT)) {
        BtlDef.TEST_RESULT = !BtlDef.TEST_RESULT;
      }
      
      col_n = 0;
      row_n++;

      if (GUI.Button(scaler.GetRect(50 + col_n++ * (btn_w + 20), 50 + (btn_h + 40) * row_n, btn_w, btn_h), "SP_SHIP:" + BtlDef.TEST_FORCE_SPSHIP)) {
        BtlDef.TEST_FORCE_SPSHIP = !BtlDef.TEST_FORCE_SPSHIP;
      }

      // A 200 by 200 area centred on the screen in raw screen pixels, unlike the buttons, which go
      // through the scaler.
      GUILayout.BeginArea(new Rect(Screen.width / 2f - 100, Screen.height / 2f - 100, 200, 200));
      GUILayout.Label("PVP USER ID");
      GUILayout.BeginHorizontal(GUILayout.Width(Screen.width / 8));
      s_debug_pvp_user_str = GUILayout.TextField(s_debug_pvp_user_str);
      s_debug_pvp_user_id = s_debug_pvp_user_str.ToInt(-1);
      GUILayout.EndHorizontal();
      GUILayout.EndArea();
    }
  }

  public override string GetMenuName()
  {
    return "Battle";
  }

  public override DebugState ThisState()
  {
    return DebugState.Battle;
  }

  public override DebugState PrevState()
  {
    return DebugState.Top;
  }
}
