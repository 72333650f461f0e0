// Stand-in for MotionBlur (Unity 4 Standard Assets, Image Effects): a camera effect component; nothing is rendered here.
using UnityEngine;

public class MotionBlur : MonoBehaviour
{
}
