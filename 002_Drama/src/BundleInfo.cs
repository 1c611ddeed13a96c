/*
 * Wraps a Java plugin object that is created on first use from the current Unity activity and then
 * reused. Through it the class reads the app's version name, its package name and a device UUID.
 * The UUID is saved through SystemFunction under one key so that later calls reuse it. Revision
 * and branch come from BuildTime instead of the plugin.
 */
using UnityEngine;

public class BundleInfo
{
  private static AndroidJavaObject sm_AndroidPlugin;
  private static string uuid_key = "__uuid__";

  private static AndroidJavaObject AndroidPlugin
  {
    get
    {
      if (sm_AndroidPlugin == null)
      {
        var unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        var activity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");
        var pluginClass = new AndroidJavaClass("jp.co.dorbetor.lanvania.valletor.BundleVersion");
        sm_AndroidPlugin = pluginClass.CallStatic<AndroidJavaObject>("instance", activity);
      }
      return sm_AndroidPlugin;
    }
  }

  public static string GetBuildVersion()
  {
    return AndroidPlugin.Call<string>("VersionName");
  }

  public static string GetUUID()
  {
    // The plugin is asked for a UUID only when none is stored. The value is upper-cased before it
    // is saved, so the stored and returned strings match.
    string uuid = SystemFunction.LoadString(uuid_key, string.Empty);
    if (string.IsNullOrEmpty(uuid))
    {
      uuid = AndroidPlugin.Call<string>("getUUID").ToUpper();
      SystemFunction.SaveString(uuid_key, uuid);
    }
    return uuid;
  }

  public static string GetAnotherUUID()
  {
    // This overwrites the stored UUID, so later GetUUID calls return this new value.
    string uuid = AndroidPlugin.Call<string>("getRandomUUID").ToUpper();
    SystemFunction.SaveString(uuid_key, uuid);
    return uuid;
  }

  public static string GetBundleIdentifier()
  {
    return AndroidPlugin.Call<string>("PackageName");
  }

  public static string GetBundleName()
  {
    var id = GetBundleIdentifier();
    // Returns the text after the last dot, for example "a.b.valletor" gives "valletor". With no dot it
    // returns the whole id.
    return id.Substring(id.LastIndexOf('.') + 1);
  }

  public static void DeleteUUID()
  {
  }

  public static string GetBuildRevision()
  {
    return BuildTime.BUILD_REVISION;
  }

  public static string GetBuildBranch()
  {
    return BuildTime.BUILD_BRANCH;
  }

  public enum DateStyle
  {
    FULL,
    LONG,
    MEDIUM,
    SHORT,
  }
}
