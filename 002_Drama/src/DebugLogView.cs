/*
 * Provides an on-device log viewer. Unity's log callback feeds three LogCluster buffers: every
 * message, warnings only, and errors with stack traces. When enabled, OnGUI draws a paging bar,
 * then either a list of registered debug pages or the current page. A page is a GameObject and
 * method-name pair that is invoked by SendMessage inside a scroll view each frame, and the three
 * log pages are registered when the singleton awakes. Enabling the view also locks UI touch so
 * taps do not reach the game underneath.
 */
using System;
using UnityEngine;
using System.Text;
using System.Collections.Generic;

#region DebugLogViewクラス
//============================================================================
// DebugLogViewクラス
//============================================================================
/// <summary>
/// ゲーム実行中にLog情報の確認や、機能の呼び出し等を実機で行える
/// </summary>
public class DebugLogView : SingletonBase<DebugLogView>
{
  #region inner class
  /// <summary>
  /// The first three values double as indexes into m_LogClusters: Log 0, Warning 1, Error 2.
  /// </summary>
  public enum DebugLogType
  {
    Log,
    Warning,
    Error,
    Max
  }
  /// <summary>
  /// ログのストック管理用小規模バッファクラス
  /// </summary>
  public class LogCluster
  {
    /// <summary>
    /// Only the initial capacity; the builder grows past it, and GetLog limits what is shown.
    /// </summary>
    const int           LOG_CAPACITY = 131072;
    StringBuilder       stringBuilder;
    #region メンバ変数
    public Vector2      scrollPosition = Vector2.zero;
    #endregion
    
    #region Public関数
    public LogCluster()
    {
      stringBuilder = new StringBuilder( LOG_CAPACITY );
    }
    public void AddLog(LogType log_type, string str, string trace = null )
    {
      // Messages are cut to 256 characters; the stack trace is not cut.
      if (str.Length > 256)
      {
        str = str.Substring(0, 256);
      }

      if( !string.IsNullOrEmpty(trace) )
      {
        // Inserts at position 0 run in reverse order, so each entry reads header, message, "--",
        // trace from top to bottom, and the newest entry comes first.
        stringBuilder.Insert(0,trace + "\n");
        stringBuilder.Insert(0,"--\n");
      }
      stringBuilder.Insert(0,str + "\n");
      stringBuilder.Insert(0,LogTypeToString(log_type) +"\n");   
    }
    /// <summary>
    /// ログ表示用文字列取得
    /// </summary>
    public string GetLog()
    {
      string content = stringBuilder.ToString();
      // Keeping the first 14500 characters keeps the newest entries, because entries are
      // prepended.
      if( content.Length > 14500 )
      {
        content = content.Substring(0, 14500);
      }
      return content;
    }
    #endregion

    private string LogTypeToString(LogType log_type)
    {
      switch (log_type)
      {
        case LogType.Error:
          return "--[ Error ]--";
        case LogType.Assert:
          return "--[ Assert ]--";
        case LogType.Warning:
          return "--[ Warning ]--";
        case LogType.Exception:
          return "--[ Exception ]--";
        case LogType.Log:
          return "----------------";
      }
      // Any log type not listed gets an empty header line.
      return string.Empty;
    }
  }

  private class DebugDisplay
  {
    public GameObject obj;
    public string funcname;
    public string title;
    public Vector2 scrollPosition;
    /// <summary>
    /// The Unity null check skips destroyed objects. SendMessage calls the named method on every
    /// component of obj.
    /// </summary>
    public void callFunc()
    {
      if (obj)
      {
        obj.SendMessage(funcname);
      }
    }
  }
  #endregion

  #region Public メンバ変数
  /// <summary>
  /// Font used, at size 24, when drawing the log pages.
  /// </summary>
  public Font         m_font;
  #endregion

  #region プライベートメンバ変数
  bool m_ErrorAutoDisplay = false;
  /// <summary>
  /// Index 0 holds all messages, 1 warnings and 2 errors, asserts and exceptions with traces.
  /// </summary>
  LogCluster[] m_LogClusters = new LogCluster[3];

  List<DebugDisplay> m_DebugDisplayList = new List<DebugDisplay>();
  Vector2 m_DebugListScroll;
  bool m_ViewDebugList;

  bool m_DebugLog = false;
  int m_DebugDisplayIndex;

  int m_SimAccessDebugDelay = 0;
  int m_AssetBundleDownloadDebugDelay = 0;
  int m_AssetBundleLoadDebugDelay = 0;
  #endregion

  #region GUI処理
  private void OnGUI()
  {
    if (m_DebugLog)
    {
      // 移動禁止
      GUI.Box(new Rect(0, 0, Screen.width, Screen.height), string.Empty);

      // 上層UI非表示
      GUI.Box(new Rect(0, 0, Screen.width, Screen.height), string.Empty);

      float screen_w = Screen.width;
      float screen_h = Screen.height;

      GUILayout.BeginVertical();
      {
        DebugDisplay debugDisplay;
        // デバッグ選択横並び
        GUILayout.BeginHorizontal(GUILayout.Width(screen_w));
        {

          if (GUILayout.Button("  <  ", GUILayout.Width(screen_w * 0.08f), GUILayout.Height(screen_h * 0.1f)))
          {
            m_DebugDisplayIndex--;
          }
          if (GUILayout.Button("LIST", GUILayout.Width(screen_w * 0.15f), GUILayout.Height(screen_h * 0.1f)))
          {
            m_ViewDebugList = !m_ViewDebugList;
            if (m_ViewDebugList)
            {
              m_DebugListScroll = Vector2.zero;
            }
          }
          if (GUILayout.Button("  >  ", GUILayout.Width(screen_w * 0.08f), GUILayout.Height(screen_h * 0.1f)))
          {
            m_DebugDisplayIndex++;
          }
          // ループ処理;
          if (m_DebugDisplayIndex < 0)
          {
            m_DebugDisplayIndex = m_DebugDisplayList.Count - 1;
          }
          else if (m_DebugDisplayIndex >= m_DebugDisplayList.Count)
          {
            m_DebugDisplayIndex = 0;
          }
          debugDisplay = m_DebugDisplayList[m_DebugDisplayIndex];

          bool view_collider = GetCollider();
          // The Block button shows and toggles m_collider, which tracks whether UI touch is
          // locked.
          string view_collider_str = string.Format("Block\n[{0}]", view_collider ? "ON" : "OFF");
          if (GUILayout.Button(view_collider_str, GUILayout.Width(screen_w * 0.15f), GUILayout.Height(screen_h * 0.1f)))
          {
            SetCollider(!view_collider);
          }

          if (GUILayout.Button("COPY", GUILayout.Width(screen_w * 0.15f), GUILayout.Height(screen_h * 0.1f)))
          {
            // Copies the error buffer, then warnings, then the all-messages buffer, as one string.
            Clipboard.SetTextToClipboard(m_LogClusters[2].GetLog() + m_LogClusters[1].GetLog() + m_LogClusters[0].GetLog());
          }
        }
        GUILayout.EndHorizontal();

        if (m_ViewDebugList)
        {
          GUILayout.Label("======= Debug Mode List =======");
          m_DebugListScroll = GUILayout.BeginScrollView(m_DebugListScroll);

          {
            DebugList();
          }

          GUILayout.EndScrollView();
        }
        else
        {
          // 表示中のもの
          GUILayout.Label("------- " + debugDisplay.title + " -------");
          // Each page keeps its own scroll position, so switching pages does not lose its place.
          debugDisplay.scrollPosition = GUILayout.BeginScrollView(debugDisplay.scrollPosition);
          {
            if (debugDisplay != null)
            {
              debugDisplay.callFunc();
            }
          }
          GUILayout.EndScrollView();
        }

      }
      GUILayout.EndVertical();
    }
  }
  #endregion
  #region 生成メソッド
  public static void EntryDebug(GameObject obj, string funcname, string title = "")
  {
    // The static entry points do nothing when no instance exists.
    if (SingletonBase<DebugLogView>.Instance != null)
    {
      SingletonBase<DebugLogView>.Instance.EntryDebugFunc(obj, funcname, title);
    }

  }

  public static void ReleaseDebug(GameObject obj, string funcname)
  {
    if (SingletonBase<DebugLogView>.Instance != null)
    {
      SingletonBase<DebugLogView>.Instance.ReleaseDebugFunc(obj, funcname);
    }
  }
  public void Enable(bool b)
  {
    m_DebugLog = b;
    // Panelの表示と連動
    SetCollider(b);
  }
  #endregion
  #region 破棄処理
  protected override void OnSingletonAwake()
  {
    for (int i = 0; i < m_LogClusters.Length; ++i)
    {
      m_LogClusters[i] = new LogCluster();
    }

    // Routes every Unity log message into CallbackLog; OnSingletonDestroy removes the handler by
    // passing null.
    Application.RegisterLogCallback(CallbackLog);

    EntryDebugFunc(this.gameObject, "DebugInfoLog", "Log[ Log ]");
    EntryDebugFunc(this.gameObject, "DebugInfoWarning", "Log[ Warning ]");
    EntryDebugFunc(this.gameObject, "DebugInfoError", "Log[ Error ]");
  }

  protected override void OnSingletonDestroy()
  {
    Application.RegisterLogCallback(null);
  }
  #endregion

  #region 内部処理

  private void EntryDebugFunc(GameObject obj, string funcname, string title = "")
  {
    // A pair with the same object and method name is not added twice, and a null object is
    // ignored.
    DebugDisplay debugDisplay = m_DebugDisplayList.Find(
      (DebugDisplay a) => { return (a.obj == obj) && (a.funcname == funcname); }
      );
    if (obj != null && debugDisplay == null)
    {
      DebugDisplay display = new DebugDisplay();
      display.obj = obj;
      display.funcname = funcname;
      display.title = title;
      m_DebugDisplayList.Add(display);
    }
  }

  private void ReleaseDebugFunc(GameObject obj, string funcname)
  {
    DebugDisplay debugDisplay = m_DebugDisplayList.Find(
      (DebugDisplay a) => { return (a.obj == obj) && (a.funcname == funcname); }
      );
    if (debugDisplay != null)
    {
      m_DebugDisplayList.Remove(debugDisplay);
    }
  }

  private void DebugInfo(DebugLogType type)
  {
    // The "Label" style is taken from the current skin. Its font and size are saved and restored,
    // so other labels keep their normal look.
    GUIStyle sta = "Label";
    Font fo = sta.font;
    int fs = sta.fontSize;
    sta.font = m_font;
    sta.fontSize = 24;
    GUILayout.Label(m_LogClusters[(int)type].GetLog(), sta);
    sta.font = fo;
    sta.fontSize = fs;
  }

  private void DebugInfoLog()
  {
    DebugInfo(DebugLogType.Log);    
  }

  private void DebugInfoWarning()
  {
    DebugInfo(DebugLogType.Warning);
  }
  
  private void DebugInfoError()
  {
    DebugInfo(DebugLogType.Error);
  }

  bool m_collider = false;
  /// <summary>
  /// Keeps the touch lock and the m_collider flag in step; GetCollider just returns the flag.
  /// </summary>
  private void SetCollider(bool b)
  {
    if (b == true)
    {
      UIManager.LockTouch();
    }
    else
    {
      UIManager.UnlockTouch();
    }
    m_collider = b;
  }
  private bool GetCollider()
  {
    return m_collider;
  }

  private void DebugList()
  {
    var screen_h = Screen.height;
    for (int i = 0; i < m_DebugDisplayList.Count; ++i)
    {
      // Ticking a different entry switches to that page and closes the list. Unticking the current
      // entry also closes the list without changing the page.
      if (GUILayout.Toggle(i == m_DebugDisplayIndex, m_DebugDisplayList[i].title, GUILayout.Height(screen_h * 0.1f)))
      {
        if (m_DebugDisplayIndex != i)
        {
          m_DebugDisplayIndex = i;
          m_ViewDebugList = false;
        }
      }
      else
      {
        if( i == m_DebugDisplayIndex )
        {
          m_ViewDebugList = false;
        }
      }
    }
  }

  private void CallbackLog(string logString, string stackTrace, LogType type)
  {
    // Plain logs go only to buffer 0. Warnings go to buffers 0 and 1. Every other type goes to
    // buffer 0 without a trace and to buffer 2 with its stack trace.
    if (type == LogType.Log)
    {
      if( logString.Length > 256)
      {
        logString = logString.Substring(0, 256);
      }
      m_LogClusters[0].AddLog(type, logString);
    }
    else if (type == LogType.Warning)
    {
      m_LogClusters[0].AddLog(type, logString);
      m_LogClusters[1].AddLog(type, logString, null);
    }
    else
    {
      m_LogClusters[0].AddLog(type, logString);
      m_LogClusters[2].AddLog(type, logString, stackTrace);
    }
  }
  #endregion
}
#endregion
