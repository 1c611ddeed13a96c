/*
 * Restarts every child tween from its start whenever the object is enabled, and hides the object
 * when a tween finishes.
 */
using UnityEngine;

public class ComposeLevelUp : MonoBehaviour
{
    private void OnEnable()
    {
        UITweener[] tweeners = GetComponentsInChildren<UITweener>();
        foreach (UITweener tween in tweeners)
        {
            tween.ResetToBeginning();
            EventDelegate.Add(tween.onFinished, OnFinish);
            tween.PlayForward();
        }
    }

    /// <summary>
    /// Runs when any tween finishes, so the shortest tween decides when the object is hidden.
    /// </summary>
    private void OnFinish()
    {
        gameObject.SetActive(false);
    }
}
