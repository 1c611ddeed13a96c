// Stand-in for NGUI's UIPlayTween: plays the tweens of a target object (its own, and its children's
// if asked) forward or backward, optionally activating a disabled target first, and runs onFinished
// once they have all finished.
using System.Collections.Generic;
using AnimationOrTween;
using UnityEngine;

public class UIPlayTween : MonoBehaviour
{
    public static UIPlayTween current;

    public GameObject tweenTarget;
    public int tweenGroup = 0;
    public Trigger trigger = Trigger.OnClick;
    public Direction playDirection = Direction.Forward;
    public bool resetOnPlay = false;
    public bool resetIfDisabled = false;
    public EnableCondition ifDisabledOnPlay = EnableCondition.DoNothing;
    public DisableCondition disableWhenFinished = DisableCondition.DoNotDisable;
    public bool includeChildren = false;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    int mActive = 0;

    void OnClick()
    {
        // Only the OnClick trigger plays in this stub; NGUI's UIPlayTween also plays on hover,
        // press, select and other triggers.
        if (enabled && trigger == Trigger.OnClick) Play(true);
    }

    public void Play(bool forward)
    {
        GameObject go = tweenTarget == null ? gameObject : tweenTarget;
        if (!NGUITools.GetActive(go))
        {
            if (ifDisabledOnPlay != EnableCondition.EnableThenPlay) return;
            NGUITools.SetActive(go, true);
        }
        UITweener[] tweens = includeChildren ? go.GetComponentsInChildren<UITweener>() : go.GetComponents<UITweener>();
        if (tweens.Length == 0)
        {
            if (disableWhenFinished != DisableCondition.DoNotDisable) NGUITools.SetActive(go, false);
            return;
        }

        mActive = 0;
        int pd = (int)playDirection;
        bool playForward = forward ? pd >= 0 : pd < 0;
        foreach (UITweener tw in tweens)
        {
            if (tw.tweenGroup != tweenGroup) continue;
            if (pd == 0)
            {
                // Toggle plays each tween the other way from where it stands.
                if (tw.tweenFactor > 0f) tw.Play(false);
                else tw.Play(true);
            }
            else
            {
                if (resetOnPlay || (resetIfDisabled && !tw.enabled))
                {
                    tw.Play(playForward);
                    tw.ResetToBeginning();
                }
                tw.Play(playForward);
            }
            ++mActive;
            EventDelegate.Add(tw.onFinished, OnTweenFinished, true);
        }
    }

    void OnTweenFinished()
    {
        if (--mActive > 0) return;
        UITweener tw = UITweener.current;
        if (tw != null && disableWhenFinished != DisableCondition.DoNotDisable)
        {
            bool forward = tw.direction == Direction.Forward;
            if ((forward && disableWhenFinished == DisableCondition.DisableAfterForward) || (!forward && disableWhenFinished == DisableCondition.DisableAfterReverse))
                NGUITools.SetActive(tw.gameObject, false);
        }
        if (current == null)
        {
            current = this;
            try { EventDelegate.Execute(onFinished); }
            finally { current = null; }
        }
    }
}
