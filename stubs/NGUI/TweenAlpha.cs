// Stand-in for NGUI's TweenAlpha: tweens the alpha of the widget on its object from one value to
// another. An object without a widget keeps the value in the tween (nothing shows it).
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    UIWidget mWidget;
    float mAlpha = 1f;

    // The alpha the tween drives: the widget's, else its own.
    public float value
    {
        get
        {
            UIWidget w = Widget();
            return w != null ? w.alpha : mAlpha;
        }
        set
        {
            mAlpha = value;
            UIWidget w = Widget();
            if (w != null)
                w.alpha = value;
        }
    }

    UIWidget Widget()
    {
        if (mWidget == null)
            mWidget = GetComponent<UIWidget>();
        return mWidget;
    }

    protected override void OnUpdate(float factor)
    {
        value = LerpUnclamped(from, to, factor);
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = Prepare<TweenAlpha>(go, duration);
        comp.from = comp.value;
        comp.to = alpha;
        comp.Launch();
        return comp;
    }
}
