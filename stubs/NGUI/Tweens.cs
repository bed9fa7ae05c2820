// Stand-in for NGUI: tweens driven by their Update message over the frame time.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }

    public Style style = Style.Once;
    public float delay;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    // How far along from `from` (0) to `to` (1) the tween is, and which way it is going.
    float along;
    bool forward = true;
    // A run starts on its next Update: its delay is counted from then.
    bool starting = true;
    float waited;

    // Sets from and to to the value as it is now, as a tween placed on an object starts out.
    protected abstract void TakeCurrent();
    // Writes the value at the given point between from and to.
    protected abstract void Apply(float t);

    protected void Awake()
    {
        TakeCurrent();
    }

    protected void Update()
    {
        // Tweens go on while the game is paused (Time.timeScale 0): they count real time.
        float dt = Time.unscaledDeltaTime;
        if (starting)
        {
            starting = false;
            waited = 0f;
        }
        if (waited < delay)
        {
            waited += dt;
            if (waited < delay) return;
            dt = waited - delay;
        }

        float step = duration > 0f ? dt / duration : 1f;
        along += forward ? step : -step;

        switch (style)
        {
            case Style.Loop:
                // Past the end it starts over from the other end.
                along -= Mathf.Floor(along);
                break;
            case Style.PingPong:
                // Past an end it turns round, the overshoot going back the other way.
                if (along > 1f)
                {
                    along = Mathf.Clamp01(2f - along);
                    forward = false;
                }
                else if (along < 0f)
                {
                    along = Mathf.Clamp01(-along);
                    forward = true;
                }
                break;
            default:
                // The small margin absorbs the rounding of the summed frame times.
                if (forward ? along >= 0.9999f : along <= 0.0001f)
                {
                    along = forward ? 1f : 0f;
                    Apply(along);
                    enabled = false;
                    EventDelegate.Execute(onFinished);
                    return;
                }
                break;
        }
        Apply(along);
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

    // Turns the tween the given way; a stopped one runs again, its delay first.
    void Play(bool ahead)
    {
        forward = ahead;
        if (enabled) return;
        starting = true;
        enabled = true;
    }

    // Back to where the current way starts: `from` going forward, `to` going back.
    public void ResetToBeginning()
    {
        starting = true;
        along = forward ? 0f : 1f;
        Apply(along);
    }

    // What the game's tweens ask of it: the object's tween of this kind (a new one if it has none)
    // starts again as a single forward run of the given time, with no delay and no finish callbacks
    // left from before, going from the value as it is now; the caller then sets from, to and style.
    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T tween = go.GetComponent<T>();
        if (tween == null) tween = go.AddComponent<T>();
        tween.TakeCurrent();
        tween.onFinished.Clear();
        tween.style = Style.Once;
        tween.duration = duration;
        tween.delay = 0f;
        tween.forward = true;
        tween.along = 0f;
        tween.starting = true;
        tween.enabled = true;
        return tween;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void TakeCurrent() { from = to = transform.localPosition; }

    protected override void Apply(float f) { transform.localPosition = from * (1f - f) + to * f; }
}

public class TweenScale : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void TakeCurrent() { from = to = transform.localScale; }

    protected override void Apply(float f) { transform.localScale = from * (1f - f) + to * f; }
}

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void TakeCurrent() { from = to = transform.localEulerAngles; }

    protected override void Apply(float f) { transform.localEulerAngles = from * (1f - f) + to * f; }
}

public class TweenAlpha : UITweener
{
    public float from;
    public float to;

    // The panel or widget on the object; GetComponents does not add one to a placeholder.
    UIRect rect
    {
        get
        {
            UIRect[] rects = GetComponents<UIRect>();
            return rects.Length > 0 ? rects[0] : null;
        }
    }

    protected override void TakeCurrent()
    {
        UIRect r = rect;
        from = to = r != null ? r.alpha : 1f;
    }

    protected override void Apply(float f)
    {
        UIRect r = rect;
        if (r != null) r.alpha = from + (to - from) * f;
    }
}
