// Stand-in for CRI ADX2's CriAtomSource (a component that plays cues of one cue sheet) and
// CriAtomExPlayback (the handle of one play). There is no sound: a played cue is logged and counts as playing for a short
// fixed time of unscaled game time, or until stopped when it loops; a cue of a sheet that is not loaded fails.
using System.Collections.Generic;
using UnityEngine;

public struct CriAtomExPlayback
{
    public enum Status { Prep, Playing, Removed }

    // How long a cue that does not loop counts as playing (the cue data, and so its length, is not read).
    internal const float kCueSeconds = 1f;

    internal class State
    {
        public string cueName;
        public float start;
        public bool loop;
        public bool stopped;
        public bool failed;

        public bool Playing { get { return !stopped && !failed && (loop || Time.unscaledTime - start < kCueSeconds); } }
    }

    static uint s_next_id;
    static readonly Dictionary<uint, State> s_playing = new Dictionary<uint, State>();

    readonly uint m_id;

    CriAtomExPlayback(uint id) { m_id = id; }

    public uint id { get { return m_id; } }

    internal static CriAtomExPlayback Start(State state)
    {
        uint id = ++s_next_id;
        // Plays that ended on their own and were never asked about are dropped now and then.
        if (s_playing.Count >= 64)
            foreach (uint old in new List<uint>(s_playing.Keys))
                if (!s_playing[old].Playing) s_playing.Remove(old);
        if (!state.failed) s_playing[id] = state;
        return new CriAtomExPlayback(id);
    }

    public Status status { get { return GetStatus(); } }

    // A play that has ended or was stopped is gone (Removed), as in the library.
    public Status GetStatus()
    {
        State state;
        if (!s_playing.TryGetValue(m_id, out state)) return Status.Removed;
        if (state.Playing) return Status.Playing;
        s_playing.Remove(m_id);
        return Status.Removed;
    }

    public void Stop()
    {
        State state;
        if (s_playing.TryGetValue(m_id, out state))
        {
            state.stopped = true;
            s_playing.Remove(m_id);
        }
    }
}

public class CriAtomSource : MonoBehaviour
{
    public enum Status { Stop, Prep, Playing, PlayEnd, Error }

    // Serialized, so a copy made by Instantiate keeps its settings.
    [SerializeField] string m_cueSheet = "";
    [SerializeField] string m_cueName = "";
    [SerializeField] float m_volume = 1f;
    [SerializeField] bool m_loop;

    readonly List<CriAtomExPlayback.State> m_plays = new List<CriAtomExPlayback.State>();
    CriAtomExPlayback.State m_last;

    public string cueSheet { get { return m_cueSheet; } set { m_cueSheet = value; } }
    public string cueName { get { return m_cueName; } set { m_cueName = value; } }
    public float volume { get { return m_volume; } set { m_volume = value; } }
    public bool loop { get { return m_loop; } set { m_loop = value; } }

    public CriAtomExPlayback Play() { return Play(m_cueName); }

    public CriAtomExPlayback Play(string cueName)
    {
        m_cueName = cueName;
        m_plays.RemoveAll(p => !p.Playing);
        CriAtomExPlayback.State state = new CriAtomExPlayback.State { cueName = cueName, start = Time.unscaledTime, loop = m_loop };
        if (CriAtom.GetCueSheet(m_cueSheet) == null)
        {
            Debug.LogWarning("CriAtomSource: cue sheet '" + m_cueSheet + "' is not loaded (cue " + cueName + ")");
            state.failed = true;
        }
        else
        {
            Debug.Log("CriAtomSource.Play " + m_cueSheet + " " + cueName);
            m_plays.Add(state);
        }
        m_last = state;
        return CriAtomExPlayback.Start(state);
    }

    // Stops every cue this source plays.
    public void Stop()
    {
        foreach (CriAtomExPlayback.State p in m_plays) p.stopped = true;
        m_plays.Clear();
    }

    // The state of the last cue played.
    public Status status
    {
        get
        {
            if (m_last == null || m_last.stopped) return Status.Stop;
            if (m_last.failed) return Status.Error;
            return m_last.Playing ? Status.Playing : Status.PlayEnd;
        }
    }

    void OnDestroy() { Stop(); }
}
