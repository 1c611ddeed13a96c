using UnityEngine;

/// <summary>
/// Plays the sound effects and jingles of the "SE" cue sheet through two CriAtomSource objects
/// (one for effects, one for jingles), made under the resident "sound" object as BgmManager does.
/// A jingle may duck the BGM; BgmManager lifts it when IsJinglePlaying turns false. Nothing plays
/// before Initialize has loaded the sheet.
/// </summary>
public static class SeManager
{
	private const string CUE_SHEET = "SE";

	// Cue names of the common interface sounds.
	private const string SE_SELECT = "SYS_01";
	private const string SE_CANCEL = "SYS_02";
	private const string SE_OPEN_WINDOW = "SYS_03";
	private const string SE_USE_GEM = "SYS_04";

	private static CriAtomSource s_se_source;
	private static CriAtomSource s_jingle_source;
	private static CriAtomExPlayback s_jingle_playback;
	private static bool s_jingle_started;
	private static bool s_initialized;

	public static void Initialize()
	{
		if (s_initialized)
		{
			return;
		}
		CriAtomWrapper.LoadSE(CUE_SHEET);
		if (CriAtom.GetCueSheet(CUE_SHEET) == null)
		{
			Debug.LogWarning("SE Load Failed.");
			return;
		}
		s_se_source = CreateSource("SE");
		s_jingle_source = CreateSource("Jingle");
		s_initialized = true;
	}

	private static CriAtomSource CreateSource(string name)
	{
		GameObject go = new GameObject(name);
		Transform root = null;
		if (StaticManager.Instance != null) root = StaticManager.Instance.transform;
		else if (SystemRoot.Instance != null) root = SystemRoot.Instance.transform;
		if (root != null)
		{
			go.transform.parent = root.Find("sound");
		}
		else
		{
			// A tool scene with no resident root keeps the source across scenes itself.
			Object.DontDestroyOnLoad(go);
		}
		CriAtomSource source = go.AddComponent<CriAtomSource>();
		source.cueSheet = CUE_SHEET;
		return source;
	}

	/// <summary>Plays the cue; effects already playing go on.</summary>
	public static void PlaySE(string name, float volume = 1f)
	{
		if (!s_initialized || string.IsNullOrEmpty(name))
		{
			return;
		}
		s_se_source.volume = volume;
		s_se_source.Play(name);
	}

	/// <summary>Stops every effect playing (jingles go on).</summary>
	public static void StopSE()
	{
		if (!s_initialized)
		{
			return;
		}
		s_se_source.Stop();
	}

	/// <summary>Plays a jingle in place of the one playing; with attenuate the BGM is lowered meanwhile.</summary>
	public static void PlayJingle(string name, bool attenuate = true)
	{
		if (!s_initialized || string.IsNullOrEmpty(name))
		{
			return;
		}
		s_jingle_source.Stop();
		s_jingle_playback = s_jingle_source.Play(name);
		s_jingle_started = true;
		if (attenuate)
		{
			BgmManager.Attenuate(true);
		}
	}

	public static bool IsJinglePlaying()
	{
		return s_jingle_started && s_jingle_playback.GetStatus() == CriAtomExPlayback.Status.Playing;
	}

	public static void PlaySelect()
	{
		PlaySE(SE_SELECT);
	}

	public static void PlayCancel()
	{
		PlaySE(SE_CANCEL);
	}

	public static void PlayOpenWindow()
	{
		PlaySE(SE_OPEN_WINDOW);
	}

	public static void PlayUseGem()
	{
		PlaySE(SE_USE_GEM);
	}
}
