using UnityEngine;

/// <summary>
/// Base of the window contents, and their maker: Create builds a content prefab on a UI layer, closed
/// (Open shows it). The content is left active until its Start, so it can start its coroutines before it opens.
/// </summary>
public abstract class WindowBase : MonoBehaviour
{
	public static T Create<T>(string path, PANEL_TYPE panel = PANEL_TYPE.UI_DIALOG, UIAnchor.Side sideOverwrite = UIAnchor.Side.Center, string name = null) where T : WindowContentBase
	{
		GameObject go = UIManager.Create(path, panel, sideOverwrite, name);
		if (go == null) return null;
		T content = go.GetComponentInChildren<T>(true);
		if (content != null) content.WaitForOpen();
		return content;
	}
}
