// Stand-in for CRI ADX2's CriAtomEx (the ACF registration) and CriAtomExCategory (category volume and
// mute): the state is kept, with no sound; a mute is logged.
using System.Collections.Generic;
using UnityEngine;

public static class CriAtomEx
{
    // The ACF registered last (it holds the category definitions).
    internal static string s_acf_path;

    public static void RegisterAcf(CriFsBinder binder, string acfPath)
    {
        s_acf_path = acfPath;
        Debug.Log("CriAtomEx.RegisterAcf " + acfPath);
    }
}

public static class CriAtomExCategory
{
    static readonly Dictionary<string, float> s_volume = new Dictionary<string, float>();
    static readonly Dictionary<string, bool> s_mute = new Dictionary<string, bool>();

    public static void SetVolume(string name, float volume) { s_volume[name] = volume; }

    public static void Mute(string name, bool mute) { s_mute[name] = mute; Debug.Log("CriAtomExCategory.Mute " + name + " " + mute); }
}
