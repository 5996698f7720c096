// Stand-in for NGUI's UIPlayTween: plays the tweens of a group on a target object (forward, reverse or
// toggled), when told to or on a trigger event, and runs onFinished once all of them are done.
using System.Collections.Generic;
using UnityEngine;

namespace AnimationOrTween
{
    public enum Direction { Reverse = -1, Toggle = 0, Forward = 1 }
    public enum Trigger { OnClick, OnHover, OnPress, OnHoverTrue, OnHoverFalse, OnPressTrue, OnPressFalse }
}

public class UIPlayTween : MonoBehaviour
{
    // The UIPlayTween whose onFinished is running.
    public static UIPlayTween current;

    public GameObject tweenTarget;
    public int tweenGroup = 0;
    public AnimationOrTween.Trigger trigger = AnimationOrTween.Trigger.OnClick;
    public AnimationOrTween.Direction playDirection = AnimationOrTween.Direction.Forward;
    public bool resetOnPlay = false;
    public bool resetIfDisabled = false;
    public bool includeChildren = false;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    [System.NonSerialized] int mActive;

    void OnClick() { if (enabled && trigger == AnimationOrTween.Trigger.OnClick) Play(true); }

    void OnHover(bool isOver)
    {
        if (!enabled) return;
        if (trigger == AnimationOrTween.Trigger.OnHover || (trigger == AnimationOrTween.Trigger.OnHoverTrue && isOver) || (trigger == AnimationOrTween.Trigger.OnHoverFalse && !isOver))
            Play(isOver);
    }

    void OnPress(bool isPressed)
    {
        if (!enabled) return;
        if (trigger == AnimationOrTween.Trigger.OnPress || (trigger == AnimationOrTween.Trigger.OnPressTrue && isPressed) || (trigger == AnimationOrTween.Trigger.OnPressFalse && !isPressed))
            Play(isPressed);
    }

    public void Play(bool forward)
    {
        mActive = 0;
        GameObject go = tweenTarget == null ? gameObject : tweenTarget;
        UITweener[] tweens = includeChildren ? go.GetComponentsInChildren<UITweener>(true) : go.GetComponents<UITweener>();
        if (playDirection == AnimationOrTween.Direction.Reverse) forward = !forward;
        foreach (UITweener tw in tweens)
        {
            if (tw.tweenGroup != tweenGroup) continue;
            // An inactive target is always activated here, while NGUI's UIPlayTween does so only
            // when ifDisabledOnPlay is EnableThenPlay.
            if (!NGUITools.GetActive(go)) NGUITools.SetActive(go, true);
            ++mActive;
            if (playDirection == AnimationOrTween.Direction.Toggle)
            {
                EventDelegate.Add(tw.onFinished, OnFinished, true);
                tw.Toggle();
            }
            else
            {
                if (resetOnPlay || (resetIfDisabled && !tw.enabled))
                {
                    tw.Play(forward);
                    tw.ResetToBeginning();
                }
                EventDelegate.Add(tw.onFinished, OnFinished, true);
                tw.Play(forward);
            }
        }
    }

    void OnFinished()
    {
        if (--mActive != 0 || current != null) return;
        current = this;
        try { EventDelegate.Execute(onFinished); }
        finally { current = null; }
    }
}
