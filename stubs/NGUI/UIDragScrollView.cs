// Stand-in for NGUI's UIDragScrollView: lets drags on a widget scroll its scroll view (no drags reach this stand-in).
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
}
