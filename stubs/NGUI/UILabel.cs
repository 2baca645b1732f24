// Stand-in for NGUI's UILabel: a text widget, here its text and the colour of its outline/shadow effect.
using UnityEngine;

public class UILabel : UIWidget
{
    [SerializeField] string mText = "";
    [SerializeField] Color mEffectColor = Color.black;

    public string text
    {
        get { return mText; }
        set { mText = value; }
    }

    public Color effectColor
    {
        get { return mEffectColor; }
        set { mEffectColor = value; }
    }
}
