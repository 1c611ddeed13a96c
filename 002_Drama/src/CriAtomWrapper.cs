/*
 * Loads and unloads CRI Atom cue sheets for background music and sound effects, and sets category
 * volume and mute from saved options. Each name serves both as the file stem and as the cue sheet
 * name. Files are looked up under a fixed download folder, a per-type subfolder and the Android
 * folder. InitializeACF registers the audio configuration and then applies the saved volumes
 * through SetCurrentVolume.
 */
using UnityEngine;

public class CriAtomWrapper
{
#region private property

  private static string ENVNAME
  {
    get
    {
        return "Android/";
    }
  }

  private const string DATA_PATH = "Assets/Download/Sounds/";
  private const string EXT_ACB = ".acb";
  private const string EXT_AWB = ".awb";

  private static bool mInitialiazed = false;

#endregion

  public static bool InitializeACF()
  {
    // The ACF is registered at most once, and the saved volumes are put in its categories. If the file is
    // missing, the method returns false, and a later call tries again.
    if (!mInitialiazed)
    {
      string path = ResourceLoader.GetRawFilePath(DATA_PATH + "Valletor_Audio.acf");

      if (System.IO.File.Exists(path))
      {
        CriAtomEx.RegisterAcf(null, path);
        SetCurrentVolume();
        mInitialiazed = true;
      }
    }

    return mInitialiazed;
  }

  /// <summary>
  /// 保存されているボリュームを入れる
  /// </summary>
  public static void SetCurrentVolume()
  {
    SetSEMute(!OptionContext.enableSE);
    // Stored volumes are integers scaled into 0..1 by VOLUME_MAX; for example, a stored 5 with a
    // maximum of 10 gives 0.5. Each enabled flag is inverted into a mute flag.
    SetSEVolume((float)OptionContext.volumeSE / (float)OptionContext.VOLUME_MAX);
    SetBGMMute(!OptionContext.enableBGM);
    SetBGMVolume((float)OptionContext.volumeBGM / (float)OptionContext.VOLUME_MAX);
  }

  public static bool LoadBGM(string bgm_name)
  {
    string name = bgm_name;
    // For "BGM" this gives Assets/Download/Sounds/Bgm/Android/BGM.acb and the matching .awb. Only
    // the .acb entry is checked through ABD.
    string acb_path = DATA_PATH + "Bgm/" + ENVNAME + name + EXT_ACB;
    string awb_path = DATA_PATH + "Bgm/" + ENVNAME + name + EXT_AWB;
    var data = ABD.GetDataFullPath(acb_path);

    if (data != null)
    {
      data.CheckState();
      // A sheet is added only when its file exists and no sheet with that name is registered, so
      // repeated calls don't add it twice.
      if (data.Exists && CriAtom.GetCueSheet(name) == null)
      {
        string acb_full_path = ResourceLoader.GetRawFilePath(acb_path);
        string awb_full_path = ResourceLoader.GetRawFilePath(awb_path);
        CriAtom.AddCueSheet(name, acb_full_path, awb_full_path);
      }
    }

    // The result shows whether the sheet is registered now, so it is also true for a sheet that
    // was added earlier.
    return !(CriAtom.GetCueSheet(name) == null);
  }

  public static void UnloadBGM(string bgm_name)
  {
    string name = bgm_name;
    CriAtom.RemoveCueSheet(name);
  }

  public static bool LoadSE(string se_name)
  {
    string name = se_name;
    string acb_path = DATA_PATH + "Se/" + ENVNAME + name + EXT_ACB;
    string awb_path = DATA_PATH + "Se/" + ENVNAME + name + EXT_AWB;
    var data = ABD.GetDataFullPath(acb_path);

    if (data != null)
    {
      data.CheckState();
      if (data.Exists && CriAtom.GetCueSheet(name) == null)
      {
        string acb_full_path = ResourceLoader.GetRawFilePath(acb_path);
        string awb_full_path = ResourceLoader.GetRawFilePath(awb_path);
        CriAtom.AddCueSheet(name, acb_full_path, awb_full_path);
      }
    }

    return !(CriAtom.GetCueSheet(name) == null);
  }

  public static void UnloadSE(string se_name)
  {
    string name = se_name;
    CriAtom.RemoveCueSheet(name);
  }

  public static void SetSEVolume(float volume)
  {
    CriAtomExCategory.SetVolume("SE", volume);
  }

  public static void SetBGMVolume(float volume)
  {
    CriAtomExCategory.SetVolume("BGM", volume);
  }

  public static void SetSEMute(bool mute)
  {
    CriAtomExCategory.Mute("SE", mute);
  }

  public static void SetBGMMute(bool mute)
  {
    CriAtomExCategory.Mute("BGM", mute);
  }

}
