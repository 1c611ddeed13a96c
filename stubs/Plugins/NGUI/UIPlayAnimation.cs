// Stand-in for NGUI's UIPlayAnimation: plays a legacy Animation clip of a target (the first in its
// children if not set) forward or backward, optionally activating a disabled target first, and runs
// onFinished once the clip stops.
using System.Collections;
using System.Collections.Generic;
using AnimationOrTween;
using UnityEngine;

public class UIPlayAnimation : MonoBehaviour
{
    public static UIPlayAnimation current;

    public Animation target;
    public string clipName;
    public Trigger trigger = Trigger.OnClick;
    public Direction playDirection = Direction.Forward;
    public bool resetOnPlay = false;
    /// <summary>
    /// Never read in this stub; NGUI's UIPlayAnimation uses it to clear the UICamera selection when
    /// it plays.
    /// </summary>
    public bool clearSelection = false;
    public EnableCondition ifDisabledOnPlay = EnableCondition.DoNothing;
    public DisableCondition disableWhenFinished = DisableCondition.DoNotDisable;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    void Awake()
    {
        if (target == null) target = GetComponentInChildren<Animation>();
    }

    void OnClick()
    {
        // Only the OnClick trigger plays in this stub; NGUI's UIPlayAnimation also plays on hover,
        // press, select and other triggers.
        if (enabled && trigger == Trigger.OnClick) Play(true);
    }

    public void Play(bool forward)
    {
        if (target == null) target = GetComponentInChildren<Animation>();
        if (target == null) return;
        if (!NGUITools.GetActive(target.gameObject))
        {
            if (ifDisabledOnPlay != EnableCondition.EnableThenPlay) return;
            NGUITools.SetActive(target.gameObject, true);
        }
        int pd = (int)playDirection;
        bool playForward = forward ? pd >= 0 : pd < 0;
        string clip = string.IsNullOrEmpty(clipName) ? (target.clip != null ? target.clip.name : null) : clipName;
        AnimationState state = string.IsNullOrEmpty(clip) ? null : target[clip];
        if (state != null)
        {
            state.speed = playForward ? Mathf.Abs(state.speed) : -Mathf.Abs(state.speed);
            if (resetOnPlay) state.time = playForward ? 0f : state.length;
            target.Play(clip);
        }
        else target.Play();
        if (isActiveAndEnabled) StartCoroutine(WaitForFinish(playForward));
    }

    IEnumerator WaitForFinish(bool forward)
    {
        yield return null;
        while (target != null && target.isPlaying) yield return null;
        if ((forward && disableWhenFinished == DisableCondition.DisableAfterForward) || (!forward && disableWhenFinished == DisableCondition.DisableAfterReverse))
            if (target != null) NGUITools.SetActive(target.gameObject, false);
        if (current == null)
        {
            current = this;
            try { EventDelegate.Execute(onFinished); }
            finally { current = null; }
        }
    }
}
