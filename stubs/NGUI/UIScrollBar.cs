// Stand-in for NGUI's UIScrollBar: a slider whose value (0..1) is the scrolled position.
using UnityEngine;

public class UIScrollBar : UISlider
{
}
