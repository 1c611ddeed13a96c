/*
 * Copies text to the Android clipboard through a Java plugin instance, which is created from the
 * current Unity activity the first time it is needed and then reused.
 */
using UnityEngine;

public class Clipboard
{

  private static AndroidJavaObject sm_AndroidPlugin;

  private static AndroidJavaObject AndroidPlugin
  {
    get
    {
      if (sm_AndroidPlugin == null)
      {
        var unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        var activity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");
        var pluginClass = new AndroidJavaClass("jp.co.dorbetor.lanvania.valletor.ClipboardInterface");
        sm_AndroidPlugin = pluginClass.CallStatic<AndroidJavaObject>("instance", activity);
      }
      return sm_AndroidPlugin;
    }
  }

  public static void SetTextToClipboard(string str)
  {
    AndroidPlugin.Call("setTextToClipBoard", str);
  }
}
