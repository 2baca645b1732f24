// Stand-in for NGUI's TweenPosition: tweens the local position of its object from one point to another.
using UnityEngine;

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Vector3 value
    {
        get { return transform.localPosition; }
        set { transform.localPosition = value; }
    }

    protected override void OnUpdate(float factor)
    {
        value = from + (to - from) * factor;
    }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition comp = Prepare<TweenPosition>(go, duration);
        comp.from = comp.value;
        comp.to = pos;
        comp.Launch();
        return comp;
    }
}
