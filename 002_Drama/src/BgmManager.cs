/*
 * Plays one background music track at a time over two CRI Atom sources. StartBGM begins a fade-out
 * on the current source, switches to the other source and plays the new cue there. Update runs
 * each frame and does one of two things: it lowers the fading source to silence and stops it, or,
 * while ducking, lowers the current source to 30% and raises it back once no jingle plays.
 * Initialize must succeed before the other calls do anything. All calls share the static fields
 * that hold both sources, the track name and the fade state.
 */
#region using

using UnityEngine;

#endregion

public class BgmManager : MonoBehaviour
{
  #region public property

  public static string CrntBgmName { get { return m_bgm_name; } }

  #endregion

  #region private property

  private static string m_bgm_name = string.Empty;
  private static CriAtomSource[] m_bgm_source;
  private static int m_current_source;
  private static float m_current_volume;
  private static float m_fade_volume;
  /// <summary>
  /// Index of the source being faded out or ducked, or -1 when there is none; Update changes no
  /// volume while it is -1.
  /// </summary>
  private static int m_fade_source = -1;
  private static bool m_fade_flag;
  private static bool m_attenuate_flag;
  private static bool m_attenuate_continuous;
  private static bool m_enable;
  private static bool m_initialized;

  #endregion

  private void Update()
  {
    if (!m_initialized) return;

    // フェードアウト中ならフェードアウト処理
    if (m_fade_flag)
    {
      // Fade-out lasts half a second because the factor falls by 2 per second from 1. For example,
      // at 0.25 s the factor is 0.5, so the source plays at 0.5 × m_current_volume.
      m_fade_volume -= (Time.deltaTime * 2);
      if (m_fade_volume < 0.0f)
      {
        m_fade_volume = 0.0f;
        m_bgm_source[m_fade_source].Stop();
        m_fade_source = -1;
        m_fade_flag = false;
      }
      else
      {
        m_bgm_source[m_fade_source].volume = (m_fade_volume * m_current_volume);
      }
    }
    else if (m_fade_source != -1)
    {
      // ジングル再生中は bgm 音量を adx2 のキューごと下げて、
      // ジングル再生終了後に bgm 音量を元に戻す
      if (m_attenuate_flag)
      {
        // Ducking falls by 8 per second to a floor of 0.3, which takes about 0.09 s from 1. It
        // holds there while a jingle plays. With continuous set, it holds until Attenuate(false)
        // is called.
        if (m_fade_volume > 0.3f)
        {
          m_fade_volume -= (Time.deltaTime * 8);
          if (m_fade_volume < 0.3f)
          {
            m_fade_volume = 0.3f;
          }
          m_bgm_source[m_fade_source].volume = (m_fade_volume * m_current_volume);
        }

        if (!SeManager.IsJinglePlaying() && !m_attenuate_continuous)
        {
          m_attenuate_flag = false;
        }
      }
      else if (m_fade_volume < 1.0f)
      {
        // Recovery also climbs by 8 per second and is capped at 1. After that, m_fade_source stays
        // set but no branch changes the volume.
        m_fade_volume += (Time.deltaTime * 8);

        if (m_fade_volume > 1.0f)
        {
          m_fade_volume = 1.0f;
        }

        m_bgm_source[m_fade_source].volume = (m_fade_volume * m_current_volume);
      }
    }
  }

  public static void SetEnable(bool b)
  {
    m_enable = b;
  }

  public static void StartScene(string scene)
  {
    string bgm_name;
    switch (scene)
    {
      case "title":
      case "result":
        bgm_name = "NONE";
        break;
      case "battle":
        bgm_name = "RTS_01";
        break;
      case "sim":
      case "sim_friend":
        bgm_name = "SIM_01";
        break;
      case "map":
        bgm_name = "MAP_01";
        break;
      case "gacha":
      case "scout":
        bgm_name = "PUB_01";
        break;
      default:
        bgm_name = "NONE";
        break;
    }

    // A scene whose track is already playing leaves it running, so scenes that share music don't
    // restart it.
    if (bgm_name == "NONE")
    {
      BgmManager.StopBGM();
    }
    else if (bgm_name != m_bgm_name)
    {
      BgmManager.StartBGM(bgm_name);
    }
  }

  public static void Unload()
  {
    if (!m_initialized) return;

    BgmManager.StopBGM();
    CriAtomWrapper.UnloadBGM("BGM");
    m_initialized = false;
    m_bgm_source = null;
    m_bgm_name = "NONE";
  }

  public static void Initialize()
  {
    if (m_initialized) return;
    if (m_bgm_source != null) return;
    // リソースロード
    CriAtomWrapper.LoadBGM("BGM");

    // キューシートチェック
    if (CriAtom.GetCueSheet("BGM") == null)
    {
      Debug.LogWarning("BGM Load Failed.");
      return;
    }

    // ソース作成
    m_bgm_source = new CriAtomSource[2];
    for (int i = 0; i < 2; i++)
    {
      // ソースは２つつくっておく
      GameObject bgm_obj = new GameObject("BGM");
      // サウンドは同一オブジェクト化
      if (StaticManager.Instance == null)
      {
        bgm_obj.transform.parent = SystemRoot.Instance.transform.FindChild("sound");
      }
      else
      {
        bgm_obj.transform.parent = StaticManager.Instance.transform.FindChild("sound");
      }
      CriAtomSource bgm = bgm_obj.AddComponent<CriAtomSource>();
      bgm.cueSheet = "BGM";
      m_bgm_source[i] = bgm;
    }

    // Starting at 1 makes the first StartBGM flip to source 0.
    m_current_source = 1;
    m_fade_flag = false;
    m_enable = GameFunction.IsEnabled_BGM();
    m_initialized = true;
  }

  /// <summary>
  /// Bgmの減衰　ジングル再生時などに使用する trueで減衰　false で減衰解除
  /// </summary>
  /// <param name="b">true で減衰</param>
  public static void Attenuate(bool b, bool continuous = false)
  {
    if (!m_enable) return;

    m_attenuate_flag = b;
    m_attenuate_continuous = continuous;
    // A track still fading out is stopped now so ducking can take over the current one.
    if (m_fade_flag)
    {
      m_bgm_source[m_fade_source].Stop();
      m_fade_flag = false;
      m_fade_volume = 1.0f;
    }
    // A factor left at 0 by a finished fade-out is reset to 1, so ducking starts from full volume.
    if (m_fade_volume == 0.0f)
    {
      m_fade_volume = 1.0f;
    }

    m_fade_source = m_current_source;
  }

  /// <summary>
  /// 現在のボリュームを変更する、フェードはせずに一気にボリュームは変更される
  /// </summary>
  /// <param name="value">変更ボリューム値</param>
  public static void SetVolume(float value)
  {
    m_bgm_source[m_current_source].volume = value;
    m_current_volume = value;
  }

  public static bool StartBGM(string name)
  {
    // When BGM is disabled or not initialized, this returns true without playing anything or
    // recording the name.
    if (!m_enable) return true;
    if (!m_initialized) return true;

    if (m_bgm_name == name)
    {
      return true;
    }

    // 再生中のBGMのフェードアウトを開始
    StopBGM();
    m_bgm_name = name;
    // XOR with 1 toggles between 0 and 1, so the new track plays on the source that is not fading
    // out.
    m_current_source ^= 1;

    if (m_bgm_source != null)
    {
      SetVolume(1.0f);
      m_bgm_source[m_current_source].Play(name);
    }
    else
    {
      return false;
    }

    return true;
  }

  public static void StopBGM()
  {
    if (!m_initialized) return;
    if (m_bgm_source == null) return;

    // The name is cleared even when nothing is playing. IsPlaying() then turns false, and a later
    // StartBGM with the same name plays again.
    m_bgm_name = string.Empty;
    if (m_bgm_source[m_current_source].status == CriAtomSource.Status.Playing)
    {
      m_fade_volume = 1.0f;
      m_fade_flag = true;
      m_attenuate_flag = false;
      m_attenuate_continuous = false;
      m_fade_source = m_current_source;
    }
  }

  public static bool IsPlaying()
  {
    // This reports whether a track name is recorded, not the playback status of either source.
    return m_bgm_name != string.Empty;
  }

  public static bool IsPlaying(string bgm_name)
  {
    return m_bgm_name.Equals(bgm_name);
  }

}
