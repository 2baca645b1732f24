// Stand-in for NGUI's TweenColor: tweens the colour of the widget on its object from one colour to
// another. An object without a widget keeps the value in the tween (nothing shows it).
using UnityEngine;

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    UIWidget mWidget;
    Color mColor = Color.white;

    // The colour the tween drives: the widget's, else its own.
    public Color value
    {
        get
        {
            UIWidget w = Widget();
            return w != null ? w.color : mColor;
        }
        set
        {
            mColor = value;
            UIWidget w = Widget();
            if (w != null)
                w.color = value;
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
        value = new Color(
            LerpUnclamped(from.r, to.r, factor),
            LerpUnclamped(from.g, to.g, factor),
            LerpUnclamped(from.b, to.b, factor),
            LerpUnclamped(from.a, to.a, factor));
    }

    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor comp = Prepare<TweenColor>(go, duration);
        comp.from = comp.value;
        comp.to = color;
        comp.Launch();
        return comp;
    }
}
