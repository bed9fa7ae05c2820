// Stand-in for NGUI: tweens driven by their Update message over the frame time.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }

    public Style style = Style.Once;
    public float delay;
    public float duration = 1f;
    // As in NGUI, tweens run on real time, so they still play while Time.timeScale is 0.
    public bool ignoreTimeScale = true;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    bool mStarted;
    float mDelayLeft;
    float mFactor;
    float mDirection = 1f;

    public float tweenFactor
    {
        get { return mFactor; }
        set { mFactor = Mathf.Clamp01(value); }
    }

    // The value the tween writes; from/to are set to it when the tween is added (as NGUI's editor does) and by Begin.
    protected abstract void SetStartToCurrentValue();
    protected abstract void OnUpdate(float factor);

    protected void Awake()
    {
        SetStartToCurrentValue();
    }

    protected void Update()
    {
        float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (!mStarted)
        {
            mStarted = true;
            mDelayLeft = delay;
        }
        if (mDelayLeft > 0f)
        {
            mDelayLeft -= delta;
            if (mDelayLeft > 0f) return;
            delta = -mDelayLeft;
            mDelayLeft = 0f;
        }

        mFactor += duration > 0f ? mDirection * delta / duration : mDirection;

        if (style == Style.Loop)
        {
            if (mFactor > 1f || mFactor < 0f) mFactor -= (float)Math.Floor(mFactor);
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f)
            {
                mFactor = 1f - (mFactor - (float)Math.Floor(mFactor));
                mDirection = -mDirection;
            }
            else if (mFactor < 0f)
            {
                mFactor = -mFactor;
                mFactor -= (float)Math.Floor(mFactor);
                mDirection = -mDirection;
            }
        }

        // The small margin absorbs the rounding of the summed frame times.
        if (style == Style.Once && (mFactor >= 0.9999f && mDirection > 0f || mFactor <= 0.0001f && mDirection < 0f))
        {
            mFactor = mDirection > 0f ? 1f : 0f;
            OnUpdate(mFactor);
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
        else OnUpdate(mFactor);
    }

    public void AddOnFinished(EventDelegate.Callback del)
    {
        onFinished.Add(new EventDelegate(del));
    }

    public void AddOnFinished(EventDelegate del)
    {
        onFinished.Add(del);
    }

    public void PlayForward() { Play(true); }

    public void PlayReverse() { Play(false); }

    void Play(bool forward)
    {
        mDirection = forward ? 1f : -1f;
        if (!enabled)
        {
            enabled = true;
            mStarted = false;
        }
    }

    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mDirection < 0f ? 1f : 0f;
        OnUpdate(mFactor);
    }

    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        comp.mStarted = false;
        comp.mFactor = 0f;
        comp.mDirection = 1f;
        comp.duration = duration;
        comp.delay = 0f;
        comp.style = Style.Once;
        comp.onFinished.Clear();
        comp.SetStartToCurrentValue();
        comp.enabled = true;
        return comp;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void SetStartToCurrentValue() { from = to = transform.localPosition; }

    protected override void OnUpdate(float f) { transform.localPosition = from * (1f - f) + to * f; }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void SetStartToCurrentValue() { from = to = transform.localScale; }

    protected override void OnUpdate(float f) { transform.localScale = from * (1f - f) + to * f; }
}

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void SetStartToCurrentValue() { from = to = transform.localEulerAngles; }

    protected override void OnUpdate(float f) { transform.localEulerAngles = from * (1f - f) + to * f; }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    // The panel or widget on the object; GetComponents does not add one to a placeholder.
    UIRect rect
    {
        get
        {
            UIRect[] rects = GetComponents<UIRect>();
            return rects.Length > 0 ? rects[0] : null;
        }
    }

    protected override void SetStartToCurrentValue()
    {
        UIRect r = rect;
        from = to = r != null ? r.alpha : 1f;
    }

    protected override void OnUpdate(float f)
    {
        UIRect r = rect;
        if (r != null) r.alpha = from + (to - from) * f;
    }
}
