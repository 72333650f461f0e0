using UnityEngine;

/// <summary>
/// 漩涡相机特效(VortexCamera预设上)：以center为中心、radius为半径把画面扭转angle度。
/// 进入穿越模式时由TransferControl/TransportControl打开并逐渐加大角度。
/// </summary>
[RequireComponent(typeof(Camera))]
public class VortexEffect : MonoBehaviour
{
    /// <summary>
    /// 扭转半径(相对画面大小)
    /// </summary>
    public Vector2 radius = new Vector2(0.4f, 0.4f);

    /// <summary>
    /// 扭转角度
    /// </summary>
    public float angle = 50;

    /// <summary>
    /// 漩涡中心(相对画面)
    /// </summary>
    public Vector2 center = new Vector2(0.5f, 0.5f);
}
