// Stand-in for Unity's coroutine scheduler and its yield instructions: null (next frame), WaitForSeconds
// (scaled time), WaitForEndOfFrame, WaitForFixedUpdate, a Coroutine or a nested IEnumerator (wait for it),
// WWW and AsyncOperation (wait until done), CustomYieldInstruction.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool m_done = true;
        public bool isDone { get { return m_done; } }
        /// <summary>
        /// Progress in this stub is only 0 or 1, and allowSceneActivation is only stored, whereas
        /// Unity reports fractions while loading and holds a scene load at 0.9 while
        /// allowSceneActivation is false.
        /// </summary>
        public float progress { get { return m_done ? 1f : 0f; } }
        public int priority { get; set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    internal static class Coroutines
    {
        internal enum Phase { Update, Fixed, EndOfFrame }

        static readonly List<Coroutine> s_running = new List<Coroutine>();

        public static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            if (owner.m_destroyed || owner.m_game_object == null || !owner.m_game_object.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + (owner.m_game_object == null ? "" : owner.m_game_object.name) + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { m_routine = routine, m_owner = owner, m_name = name };
            owner.m_coroutines.Add(c);
            s_running.Add(c);
            Step(c);
            return c;
        }

        public static void Stop(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (Coroutine c in owner.m_coroutines.ToArray())
            {
                if (!which(c)) continue;
                Finish(c);
            }
        }

        static void Finish(Coroutine c)
        {
            c.m_done = true;
            c.m_owner.m_coroutines.Remove(c);
            s_running.Remove(c);
            if (c.m_child != null && !c.m_child.m_done) Finish(c.m_child);
        }

        // Advances the routine to its next yield and records what it waits for.
        static void Step(Coroutine c)
        {
            while (!c.m_done)
            {
                bool more;
                try { more = c.m_routine.MoveNext(); }
                catch (Exception e)
                {
                    PlayerLoop.Report(e);
                    more = false;
                }
                if (c.m_done) return; // stopped from inside
                if (!more) { Finish(c); return; }
                object y = c.m_routine.Current;
                c.m_waiting_for = y;
                c.m_child = null;
                c.m_resume_time = Time.frameCount;
                WaitForSeconds ws = y as WaitForSeconds;
                if (ws != null) c.m_resume_time = Time.time + ws.m_seconds;
                IEnumerator nested = y as IEnumerator;
                if (nested != null && !(y is CustomYieldInstruction))
                {
                    Coroutine child = Start(c.m_owner, nested, null);
                    if (child == null || child.m_done) continue;
                    child.m_parent = c;
                    c.m_child = child;
                    c.m_waiting_for = child;
                }
                return;
            }
        }

        static bool Ready(Coroutine c, Phase phase)
        {
            object y = c.m_waiting_for;
            if (y is WaitForEndOfFrame) return phase == Phase.EndOfFrame;
            if (y is WaitForFixedUpdate) return phase == Phase.Fixed;
            if (phase != Phase.Update) return false;
            if (y == null) return Time.frameCount > (int)c.m_resume_time;
            if (y is WaitForSeconds) return Time.time >= c.m_resume_time;
            Coroutine co = y as Coroutine;
            if (co != null) return co.m_done;
            AsyncOperation op = y as AsyncOperation;
            if (op != null) return op.isDone;
            WWW www = y as WWW;
            if (www != null) return www.isDone;
            CustomYieldInstruction cy = y as CustomYieldInstruction;
            if (cy != null) return !cy.keepWaiting;
            return Time.frameCount > (int)c.m_resume_time;
        }

        public static void Resume(Phase phase)
        {
            foreach (Coroutine c in s_running.ToArray())
            {
                if (c.m_done || c.m_owner.m_destroyed) continue;
                if (!c.m_owner.m_game_object.activeInHierarchy) continue;
                if (!Ready(c, phase)) continue;
                Step(c);
                // A routine waiting for this one goes on in the frame it ends, as Unity's do.
                for (Coroutine done = c, p = c.m_parent; done.m_done && p != null && p.m_child == done && !p.m_done && !p.m_owner.m_destroyed; done = p, p = p.m_parent) Step(p);
            }
        }

        public static void Clear() { s_running.Clear(); }
    }
}
