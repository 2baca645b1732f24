// Stand-in for NGUI's UITweener: the base of the tweens. While enabled, after its delay, it advances a
// factor by Time.deltaTime / duration each frame and hands the subclass animationCurve.Evaluate(factor)
// to apply between its from and to values. Once stops at the end and disables itself, Loop wraps
// around, PingPong goes back and forth. Enabling it restarts it from the start, delay included.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style
    {
        Once,
        Loop,
        PingPong,
    }

    public Style style = Style.Once;
    // A straight line from (0, 0) to (1, 1): both keys have a slope of 1.
    public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 1f, 1f), new Keyframe(1f, 1f, 1f, 1f));
    public float delay = 0f;
    public float duration = 1f;

    // Time spent waiting for the delay since the start, and the distance run since then in
    // durations (0..1 for Once and Loop, 0..2 for PingPong: the way back is 1..2).
    float mDelayed;
    float mRun;

    const float DelayTolerance = 1e-4f;

    // Applies the curve's value (0 = from, 1 = to; it may overshoot) to what the tween drives.
    protected abstract void OnUpdate(float value);

    protected static float LerpUnclamped(float from, float to, float t)
    {
        return from + (to - from) * t;
    }

    protected void OnEnable()
    {
        ResetToBeginning();
    }

    protected void Update()
    {
        // The delay is waited in whole frames; the tolerance keeps float sums such as 6 x (1/30)
        // from missing 0.2 by a hair.
        float dt = Time.deltaTime;
        if (mDelayed < delay - DelayTolerance)
        {
            mDelayed += dt;
            if (mDelayed < delay - DelayTolerance)
                return;
            dt = mDelayed > delay ? mDelayed - delay : 0f;
        }

        mRun += duration > 0f ? dt / duration : 1f;

        if (style == Style.Once)
        {
            if (mRun >= 1f)
            {
                mRun = 1f;
                Sample(1f);
                enabled = false;
                return;
            }
        }
        else if (style == Style.Loop)
        {
            if (mRun > 1f)
                mRun -= (float)System.Math.Floor(mRun);
        }
        else
        {
            if (mRun > 2f)
                mRun -= 2f * (float)System.Math.Floor(mRun / 2f);
        }
        Sample(Factor());
    }

    float Factor()
    {
        if (style == Style.PingPong && mRun > 1f)
            return 2f - mRun;
        return mRun;
    }

    // Applies the value the curve gives at the given factor (0..1).
    protected void Sample(float factor)
    {
        float value = animationCurve != null ? animationCurve.Evaluate(factor) : factor;
        OnUpdate(value);
    }

    // Back to the start: the delay is waited again and the factor is 0.
    protected void ResetToBeginning()
    {
        mDelayed = 0f;
        mRun = 0f;
    }

    // The shared part of the tweens' Begin: gets or adds the tween on the object, sets it to run once
    // over the duration and restarts it. The caller sets from and to, then calls Launch().
    protected static T Prepare<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null)
            comp = go.AddComponent<T>();
        comp.style = Style.Once;
        comp.duration = duration;
        comp.ResetToBeginning();
        return comp;
    }

    // With a duration of zero or less the tween sets its to value at once and stays disabled;
    // else it is enabled and runs from the start.
    protected void Launch()
    {
        if (duration <= 0f)
        {
            OnUpdate(1f);
            enabled = false;
        }
        else
        {
            ResetToBeginning();
            enabled = true;
        }
    }
}
