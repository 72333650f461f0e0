// Stand-in for NGUI's UIDragDropItem: a widget that can be dragged and dropped (no drags reach this stand-in).
using UnityEngine;

public class UIDragDropItem : MonoBehaviour
{
}
