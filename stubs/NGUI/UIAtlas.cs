// Stand-in for NGUI's UIAtlas: the sprite atlas a UISprite draws from (the art itself is not here).
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}
