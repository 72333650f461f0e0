/*
 * Constants naming the Unity layer indices used by the game, gathered on one class so code can
 * refer to layers by name.
 */
using UnityEngine;

public class GlobalEnumDefine : MonoBehaviour
{
    public const int LayerIdForDefault = 0;
    public const int LayerIdForIgnoreRaycast = 2;
    public const int LayerIdForWater = 4;
    public const int LayerIdFor2DUI = 5;
    public const int LayerIdFor2DUIWithTouch = 8;        //新的2DUI组件层，接触点击响应
    public const int LayerIdForLocalPlayer = 9;
    public const int LayerIdForScenceInteract = 10;
    public const int LayerIdForNoLighting = 11;
    public const int LayerIdForLighting = 12;
    public const int LayerIdForPet = 13;
    public const int LayerIdForMonster = 14;
    public const int LayerIdForCullDistances = 15;
    public const int LayerIdForPreVew = 16;
    public const int LayerIdFor2DUI_Top = 20;            //2DUI中特殊的一层，在这一层里的2DUI永远显示在最上方
    public const int LayerIdFor2DUI_Middle = 21;         //2DUI中特殊的一层，在这一层里的2DUI永远显示在上层

    /// <summary>
    /// Unlike the layer IDs this is a static field, not a constant, so it can be changed at
    /// runtime.
    /// </summary>
    public static string MyTag = "MyTag";

}
