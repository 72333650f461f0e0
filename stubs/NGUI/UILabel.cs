// Stand-in for NGUI's UILabel: a text widget holding its text and effect settings.
using UnityEngine;

public class UILabel : UIWidget
{
    public enum Effect
    {
        None,
        Outline,
    }

    [SerializeField] string mText = "";
    [SerializeField] Effect mEffectStyle = Effect.None;
    [SerializeField] Color mEffectColor = Color.black;

    /// <summary>The label's text; null is kept as an empty string, as NGUI does.</summary>
    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }

    public Effect effectStyle
    {
        get { return mEffectStyle; }
        set { mEffectStyle = value; }
    }

    public Color effectColor
    {
        get { return mEffectColor; }
        set { mEffectColor = value; }
    }
}
