/*
 * Debug menu for A/B testing. It covers the screen with a near-opaque black box, shows the current
 * and debug A/B groups from the tracking controller, and lets a tester send a decision point name
 * as a DeltaDNA engagement request. Each response is prepended to a scrollable log, together with
 * the decision point name and the round-trip time. Begin must run before OnGUI because it builds
 * the background texture.
 */
using DeltaDNA;
using UnityEngine;
using Valletor.Scripts.Trackers;

using System;
using System.Collections.Generic;
using Json = DeltaDNA.MiniJSON;

public class DebugABTestMenu : AbstractDebugMenu
{
  private const int TOP_PADDING = 50;
  private const int BTN_WIDTH = 175;   
  private const int BTN_HEIGHT = 75;
    
  private const int FONT_SIZE_LABEL = 24;
  private const int FONT_SIZE_BUTTON = 18;

  /// <summary>
  /// Input strings persist between OnGUI calls because the text field returns the edited value each
  /// frame. Both inputs are trimmed every frame, so a leading or trailing space disappears as soon
  /// as it is typed.
  /// </summary>
  private string abGroupInputString = string.Empty;
  private string decisionPointInputString = string.Empty; 
  /// <summary>
  /// Accumulated engagement results, newest first; the string only grows while this menu object
  /// lives.
  /// </summary>
  private string decisionPointResponseString = string.Empty;
  
  /// <summary>
  /// Scroll offset of the response view, kept between frames so the view stays where the tester
  /// left it.
  /// </summary>
  Vector2 scrollPostion;

  private Texture2D backgroundTexture;
  private Color backgroundColor = new Color(0f, 0f, 0f, 0.95f);
  
    public override void Begin() 
    {
        // A 1x1 texture filled with backgroundColor serves as the box background and stretches
        // into a 95 percent opaque black overlay. Apply commits the pixel change.
        this.backgroundTexture = new Texture2D(1, 1);
        this.backgroundTexture.SetPixel(0, 0, this.backgroundColor);
        this.backgroundTexture.Apply();
        base.Begin();
    }
    
    public override void End()
    {
      base.End();
    }
    
    public override string GetMenuName() 
    {
      return "A/B Test";
    }
    
    public override DebugState ThisState()
    {
      return DebugState.ABTest;
    }
    
    public override DebugState PrevState()
    {
      return DebugState.Top;
    }
    
    public override void OnGUI()
    {
    GUIStyle abTestMenuBackgroundStyle = new GUIStyle(GUI.skin.box);
    abTestMenuBackgroundStyle.normal.background = this.backgroundTexture;
    // Drawn before the layout area, so the overlay sits behind every control of this menu.
    GUI.Box(new Rect(0f, 0f, Screen.width, Screen.height), string.Empty, abTestMenuBackgroundStyle);
    
    DrawGUI();
    }

    private void DrawGUI()
    {
    GUIStyle labelStyle = new GUIStyle(GUI.skin.label);
    labelStyle.fontSize = FONT_SIZE_LABEL;
    labelStyle.alignment = TextAnchor.MiddleCenter;
    
    GUIStyle buttonStyle = new GUIStyle(GUI.skin.button);
    buttonStyle.fontSize = FONT_SIZE_BUTTON;

    GUILayout.BeginArea(new Rect(0f, 0f, Screen.width, Screen.height));
    GUILayout.BeginVertical();
    GUILayout.Space(TOP_PADDING);
    
    // A/B Group
    GUILayout.Label("Application restart required for A/B Group to take effect", labelStyle);

    GUILayout.Label("Current Session A/B Group - " + ValletorTrackingController.Instance.getAbGroup(), labelStyle);
    
    String devModelGroup = ValletorTrackingController.Instance.getDebugAbGroup();
    
    // A null debug group is shown as NO GROUP.
    if( devModelGroup != null)
      GUILayout.Label("Debug A/B Group - " + devModelGroup, labelStyle);
    else
      GUILayout.Label("Debug A/B Group - NO GROUP", labelStyle);
           
    GUILayout.BeginHorizontal();
    labelStyle.alignment = TextAnchor.MiddleRight;
    // The label takes half the screen width and the field a quarter. The alignment is switched to
    // right only for this label and then restored to center for the labels that follow.
    GUILayout.Label("A/B Group", labelStyle, GUILayout.Width(Screen.width / 2));
    labelStyle.alignment = TextAnchor.MiddleCenter;
    
    abGroupInputString = GUILayout.TextField(abGroupInputString, GUILayout.Width(Screen.width / 4), GUILayout.Height(24)).Trim();
    GUILayout.EndHorizontal();
    
    GUILayout.BeginHorizontal();
    
    GUILayout.FlexibleSpace();
    if (GUILayout.Button("Set A/B Group", buttonStyle,
                         GUILayout.Width(BTN_WIDTH), GUILayout.Height(BTN_HEIGHT))) {
    }

    if (GUILayout.Button("Clear A/B Group", buttonStyle,
                         GUILayout.Width(BTN_WIDTH), GUILayout.Height(BTN_HEIGHT))) {
    }
    GUILayout.FlexibleSpace();
    
    GUILayout.EndHorizontal();
    
    // Decision Point
    GUILayout.BeginHorizontal();
    labelStyle.alignment = TextAnchor.MiddleRight;
    GUILayout.Label("Decision Point", labelStyle, GUILayout.Width(Screen.width / 2));
    labelStyle.alignment = TextAnchor.MiddleCenter;
    decisionPointInputString = GUILayout.TextField(decisionPointInputString, GUILayout.Width(Screen.width / 4), GUILayout.Height(24)).Trim();
    GUILayout.EndHorizontal();
    
    GUILayout.BeginHorizontal();
    GUILayout.FlexibleSpace();
    if (GUILayout.Button("Submit", buttonStyle,
                         GUILayout.Width(BTN_WIDTH), GUILayout.Height(BTN_HEIGHT))) {
      RequestEngagement();
    }
    GUILayout.FlexibleSpace();
    GUILayout.EndHorizontal();
    
    GUILayout.BeginHorizontal();
    GUILayout.FlexibleSpace();
    GUIStyle style = new GUIStyle();
  
    scrollPostion = GUILayout.BeginScrollView( scrollPostion , GUILayout.Width(Screen.width / 2), GUILayout.Height(Screen.height / 3));
    GUILayout.BeginHorizontal();
    GUILayout.FlexibleSpace();
    GUILayout.Label(decisionPointResponseString);
    GUILayout.FlexibleSpace();
    GUILayout.EndHorizontal();
    GUILayout.EndScrollView();
    GUILayout.FlexibleSpace();
    GUILayout.EndHorizontal();
    
    GUILayout.EndVertical();
    GUILayout.EndArea();
    }
    
    private void RequestEngagement()
    {
    // The start time and input are captured in locals so the callback, which may run later,
    // reports this request's name and timing even after the field is cleared below.
    DateTime requestStartTime = DateTime.Now;
    String inputStringTemp = this.decisionPointInputString;

    Singleton<DDNA>.Instance.RequestEngagement(this.decisionPointInputString, null, (Dictionary<string, object> response) => {
      TimeSpan responseTime = DateTime.Now.Subtract(requestStartTime);
      // Example: a 120 ms reply for point "x" puts "x", "Response Time - 120ms", the serialized
      // JSON and a blank line above all earlier entries.
      this.decisionPointResponseString = inputStringTemp + "\n"
        + "Response Time - " + responseTime.TotalMilliseconds + "ms" + "\n"
        + Json.Json.Serialize(response) + "\n\n"
        + this.decisionPointResponseString;
      });
    // Cleared right after sending so the next submission starts empty. Pressing Submit with an
    // empty field still sends an empty name.
    this.decisionPointInputString = string.Empty;
    }
}
