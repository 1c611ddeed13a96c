/*
 * Draws a full-screen IMGUI prompt that shows the current session A/B group and the debug A/B
 * group, both read from the tracking controller singleton. It also shows a text field for a new
 * group and a row of buttons. OnGUI rebuilds the whole layout on every GUI event. Start adds a
 * camera with a dark grey background behind the GUI, and the Start Game button changes to the boot
 * scene.
 */
using System.Collections.Generic;
using UnityEngine;
using Valletor;
using Valletor.Scripts.Trackers;

public class DebugAbGroupSetPrompt : MonoBehaviour
{
    private const int TOP_PADDING = 50;
    private const int BTN_WIDTH = 175;
    private const int BTN_HEIGHT = 75;
    private const int FONT_SIZE_LABEL = 24;
    private const int FONT_SIZE_BUTTON = 18;

    public static bool DEBUG_DRAW_OFF = false;
	public Font font;
    private string abGroupInputString = string.Empty;

    void OnGUI()
    {
        DrawSceneGUI();
    }

    private void DrawSceneGUI()
    {
        // Both styles are built from the skin's label and button styles, so the font, size and
        // alignment set here change only these local styles and leave GUI.skin as it was.
        GUIStyle labelstyle = new GUIStyle(GUI.skin.label);
        labelstyle.font = font;
        labelstyle.fontSize = FONT_SIZE_LABEL;
        labelstyle.alignment = TextAnchor.MiddleCenter;
        GUIStyle buttonstyle = new GUIStyle(GUI.skin.button);
        buttonstyle.fontSize = FONT_SIZE_BUTTON;

        // Every Begin call here (area, vertical, horizontal) must be matched by its End call in
        // the same pass; otherwise Unity's layout system reports mismatched groups.
        GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height));

        GUILayout.BeginVertical();

        GUILayout.Space(TOP_PADDING);

        GUILayout.Label("An A/B Group is set. You can clear it to no longer recieve this prompt,"
            + " or change it and start the game with the new group.", labelstyle);
        GUILayout.Label("Current Session A/B Group - " + ValletorTrackingController.Instance.getAbGroup(), labelstyle);
        string debugAbGroup = ValletorTrackingController.Instance.getDebugAbGroup();
        // A null debug group is shown as "NO GROUP" rather than as an empty suffix.
        if (debugAbGroup != null)
        {
            GUILayout.Label("Debug A/B Group - " + debugAbGroup, labelstyle);
        }
        else
        {
            GUILayout.Label("Debug A/B Group - NO GROUP", labelstyle);
        }

		// Set/Clear AB Group
		GUILayout.BeginHorizontal();
        // The label style is shared, so it is switched to right alignment only for this label and
        // set back to centre right after it.
        labelstyle.alignment = TextAnchor.MiddleRight;
        // The label takes half the screen width and the field a quarter, so the right-aligned
        // label ends beside the field.
        GUILayout.Label("A/B Group", labelstyle, GUILayout.Width(Screen.width / 2));
        labelstyle.alignment = TextAnchor.MiddleCenter;
		// The trimmed text is stored back on every pass, so leading or trailing spaces never
		// survive; for example " b " becomes "b" as soon as it is typed.
		abGroupInputString = GUILayout.TextField(abGroupInputString, GUILayout.Width(Screen.width / 4), GUILayout.Height(24)).Trim();        
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
        // Flexible space on both sides of the button row centres the buttons horizontally.
        GUILayout.FlexibleSpace();
        if (GUILayout.Button("Set A/B Group", buttonstyle, GUILayout.Width(BTN_WIDTH), GUILayout.Height(BTN_HEIGHT)))
        {
        }
        if (GUILayout.Button("Clear A/B Group", buttonstyle, GUILayout.Width(BTN_WIDTH), GUILayout.Height(BTN_HEIGHT)))
        {
        }
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        // Start Button - Add to boot.
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        if (GUILayout.Button("Start Game", buttonstyle, GUILayout.Width(BTN_WIDTH), GUILayout.Height(BTN_HEIGHT)))
        {
            StartGame();
        }
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        GUILayout.EndVertical();

        GUILayout.EndArea();
    }

	void Start ()
	{
        // The camera is added at runtime on this object, and its background colour is what shows
        // behind the GUI.
        Camera camera = gameObject.AddComponent<Camera>();
		camera.backgroundColor = new Color( 0.2f, 0.2f, 0.2f, 1 );
    }

    void StartGame()
    {
        SceneManager.ChangeScene("boot", SceneManager.Type.Object, false, false, false, true, true, true, new KeyValuePair<string, object>[0]);
    }
}
