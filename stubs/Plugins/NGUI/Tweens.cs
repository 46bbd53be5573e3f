// Stand-in for NGUI's tweens (UITweener and the Tween* components: alpha, position, rotation, scale, height, width); not NGUI's code.
using System.Collections.Generic;
using UnityEngine;

// A tween runs in the frame loop: after `delay` it moves its factor from 0 to 1 (or back) over `duration`
// seconds, shapes it by `method` and `animationCurve`, and applies from..to to its target. A tween that is
// added to an object starts playing forward by itself; at the end it disables itself and runs
// onFinished.
public abstract class UITweener : MonoBehaviour
{
    public enum Method
    {
        Linear,
        EaseIn,
        EaseOut,
        EaseInOut,
    }

    public enum Style
    {
        Once,
    }

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 1f, 1f), new Keyframe(1f, 1f, 1f, 1f));
    public bool ignoreTimeScale = true;
    public float delay;
    public float duration = 1f;
    public bool steeperCurves;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    // Summed frame steps miss 1 by a rounding error: this close counts as the end.
    private const float EndTolerance = 0.0001f;

    private bool mStarted;
    private float mWait;
    private float mFactor;
    private bool mForward = true;

    // Seconds of this frame: game time, or real time when the tween ignores the time scale.
    private float FrameDelta()
    {
        return ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
    }

    private void Update()
    {
        float delta = FrameDelta();
        if (!mStarted)
        {
            mStarted = true;
            mWait = delay;
        }
        if (mWait > 0f)
        {
            mWait -= delta;
            if (mWait > 0f)
            {
                return;
            }
            delta = -mWait;
            mWait = 0f;
        }

        if (duration <= 0f)
        {
            mFactor = mForward ? 1f : 0f;
        }
        else
        {
            mFactor += (mForward ? delta : -delta) / duration;
        }

        if ((mForward && mFactor >= 1f - EndTolerance) || (!mForward && mFactor <= EndTolerance) || duration <= 0f)
        {
            mFactor = mForward ? 1f : 0f;
            Sample(mFactor, true);
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
        else
        {
            Sample(mFactor, false);
        }
    }

    // Applies the value at the given point (0 = from, 1 = to) through the easing method and the curve.
    public void Sample(float factor, bool isFinished)
    {
        float val = Mathf.Clamp01(factor);
        switch (method)
        {
            case Method.EaseIn:
                val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val));
                if (steeperCurves)
                {
                    val *= val;
                }
                break;
            case Method.EaseOut:
                val = Mathf.Sin(0.5f * Mathf.PI * val);
                if (steeperCurves)
                {
                    val = 1f - (1f - val) * (1f - val);
                }
                break;
            case Method.EaseInOut:
                val = val - Mathf.Sin(2f * Mathf.PI * val) / (2f * Mathf.PI);
                break;
        }
        if (animationCurve != null && animationCurve.length > 0)
        {
            val = animationCurve.Evaluate(val);
        }
        OnUpdate(val, isFinished);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    public void Play(bool forward)
    {
        mForward = forward;
        enabled = true;
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    // Back to the start of the current direction; the delay counts again from the next frame.
    public void ResetToBeginning()
    {
        mStarted = false;
        mWait = 0f;
        mFactor = mForward ? 0f : 1f;
        Sample(mFactor, false);
    }

    public void Reset()
    {
        ResetToBeginning();
    }

    // Gets (or adds) the tween on the object and starts it again, forward, from the beginning. Its
    // delay, method, curve and onFinished are kept as they are.
    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null)
        {
            comp = go.AddComponent<T>();
        }
        comp.mStarted = false;
        comp.mWait = 0f;
        comp.mFactor = 0f;
        comp.mForward = true;
        comp.style = Style.Once;
        comp.duration = duration;
        comp.enabled = true;
        return comp;
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    private float mAlpha = 1f;

    // The widget on this object, else its panel.
    private UIRect Target()
    {
        UIWidget[] widgets = GetComponents<UIWidget>();
        if (widgets.Length > 0)
        {
            return widgets[0];
        }
        UIPanel[] panels = GetComponents<UIPanel>();
        return panels.Length > 0 ? panels[0] : null;
    }

    public float value
    {
        get
        {
            UIRect rect = Target();
            return rect != null ? rect.alpha : mAlpha;
        }
        set
        {
            mAlpha = value;
            UIRect rect = Target();
            if (rect != null)
            {
                rect.alpha = value;
            }
        }
    }

    public float alpha
    {
        get { return value; }
        set { this.value = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = from * (1f - factor) + to * factor;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Vector3 value
    {
        get { return transform.localPosition; }
        set { transform.localPosition = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = from * (1f - factor) + to * factor;
    }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition comp = Begin<TweenPosition>(go, duration);
        comp.from = comp.value;
        comp.to = pos;
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}

// from and to are Euler angles; each angle is interpolated on its own, so a turn of more than 180 degrees is kept.
public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Quaternion value
    {
        get { return transform.localRotation; }
        set { transform.localRotation = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Quaternion.Euler(from * (1f - factor) + to * factor);
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    public Vector3 value
    {
        get { return transform.localScale; }
        set { transform.localScale = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = from * (1f - factor) + to * factor;
    }
}

public class TweenHeight : UITweener
{
    public int from = 100;
    public int to = 100;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        // GetComponents, not GetComponent: a placeholder object would gain a widget it never had.
        UIWidget[] widgets = GetComponents<UIWidget>();
        if (widgets.Length > 0)
        {
            widgets[0].height = Mathf.RoundToInt(from * (1f - factor) + to * factor);
        }
    }
}

public class TweenWidth : UITweener
{
    public int from = 100;
    public int to = 100;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        // GetComponents, not GetComponent: a placeholder object would gain a widget it never had.
        UIWidget[] widgets = GetComponents<UIWidget>();
        if (widgets.Length > 0)
        {
            widgets[0].width = Mathf.RoundToInt(from * (1f - factor) + to * factor);
        }
    }
}
