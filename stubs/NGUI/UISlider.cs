// Stand-in for NGUI's UISlider: a progress bar that can be dragged; sliderValue is the older name of value.
using UnityEngine;

public class UISlider : UIProgressBar
{
    /// <summary>NGUI 2 name of value.</summary>
    public float sliderValue
    {
        get { return value; }
        set { this.value = value; }
    }
}
