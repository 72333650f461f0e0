// Stand-in for NGUI's UIRoot: the top of a UI hierarchy, holding the virtual screen size it was laid out for.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public int manualWidth = 1280;
}
