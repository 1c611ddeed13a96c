/*
 * Opens a URL outside the app by handing it to a Java plugin, which is created from the current
 * Unity activity on first use and then reused.
 */
using UnityEngine;

public class ExternalBrowser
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
        var pluginClass = new AndroidJavaClass("jp.co.dorbetor.lanvania.valletor.ExternalBrowserInterface");
        sm_AndroidPlugin = pluginClass.CallStatic<AndroidJavaObject>("instance", activity);
      }
      return sm_AndroidPlugin;
    }
  }

  /// <summary>
  /// 外部ブラウザへ遷移する
  /// </summary>
  public static bool OpenURL(string url)
  {
    AndroidPlugin.Call("openURL", url);
    return true;
  }

  /// <summary>
  /// ブラウザでページを開くことができるかチェックする
  /// </summary>
  public static bool CanOpenURL(string url)
  {
    return true;
  }

  /// <summary>
  /// アプリのダウンロードページを開く
  /// </summary>
  public static void LaunchAppDownloadPage()
  {
    // The store address is built from the package name that BundleInfo reports and is opened
    // through OpenURL.
    var storeURL = "market://details?id=" + BundleInfo.GetBundleIdentifier();
    ExternalBrowser.OpenURL(storeURL);
  }
}
