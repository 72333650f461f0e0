/*
 * Drives one level marker on the level map: its animation, the stars it shows and how gray it is
 * tinted. A click opens the level-ready screen with the marker itself as the argument. The star
 * coroutines step through KeepStarState at fixed intervals, so callers must run them with
 * StartCoroutine.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 关卡地图上的关卡点（放在地图场景里）
/// UI_LevelMode 找到所有关卡点按 levelId 排序，控制它的星级、动画和开启过程；
/// 点击后 UI_LevelReady 以它为参数显示该关卡的信息
/// 动画：weikaiqi 未开启，daikaiqi 待开启，weikaiqi-daikaiqi 由未开启变为待开启
/// </summary>
public class UI_LevelPoint : MonoBehaviour
{
    #region Inspect
    /// <summary>
    /// 关卡ID
    /// </summary>
    public int levelId;

    /// <summary>
    /// 这个点后面有遮挡（雾）时，镜头最远能移动到的Z；0 表示没有遮挡
    /// </summary>
    public float endZ;

    /// <summary>
    /// 遮挡特效，遮挡消除后删除
    /// </summary>
    public GameObject openEffect;

    /// <summary>
    /// 星星，按顺序点亮
    /// </summary>
    public GameObject[] stars;
    #endregion

    //星星逐个变化的间隔
    private const float StarInterval = 0.3f;
    //完全变灰时的亮度
    private const float GrayBrightness = 0.35f;

    private Animation mAnimation;

    void Awake()
    {
        // Caches the first Animation found on this object or its children; if there is none,
        // PlayAnim only logs a warning.
        mAnimation = GetComponentInChildren<Animation>();
    }

    /// <summary>
    /// 点击关卡点：以它为参数显示关卡准备界面
    /// </summary>
    void OnClick()
    {
        UIManager.Instance.ShowUI("UI_LevelReady", this, UIManager.UIRootType.Normal);
    }

    /// <summary>
    /// 播放关卡点动画
    /// </summary>
    public void PlayAnim(string animName, WrapMode wrapMode, float speed = 1f)
    {
        if (mAnimation == null || mAnimation[animName] == null)
        {
            Debuger.LogWarning("UI_LevelPoint: 没有动画 " + animName);
            return;
        }
        // Wrap mode and speed are set on the clip's state before Play so they apply to this
        // playback.
        mAnimation[animName].wrapMode = wrapMode;
        mAnimation[animName].speed = speed;
        mAnimation.Play(animName);
    }

    /// <summary>
    /// 显示星级：点亮前 star 颗星
    /// </summary>
    public void KeepStarState(int star)
    {
        if (stars == null)
            return;
        for (int i = 0; i < stars.Length; i++)
        {
            if (stars[i] != null)
            {
                // Star i is lit when i < star: star 0 hides all, and a value above the array
                // length lights all.
                stars[i].SetActive(i < star);
            }
        }
    }

    /// <summary>
    /// 星级改变：从上次的星级逐颗变到当前星级
    /// </summary>
    public IEnumerator OnChangeLevelStar(int currentStar, int lastStar)
    {
        KeepStarState(lastStar);
        // Counts down as well as up; for example lastStar 3 and currentStar 1 shows 3, then 2,
        // then 1, 0.3 s apart. Equal values skip the loop and only show lastStar.
        int step = currentStar > lastStar ? 1 : -1;
        for (int star = lastStar; star != currentStar; star += step)
        {
            yield return new WaitForSeconds(StarInterval);
            KeepStarState(star + step);
        }
    }

    /// <summary>
    /// 关卡通过后开启星级：逐颗点亮
    /// </summary>
    public IEnumerator OnOpenLevelStar(int star)
    {
        KeepStarState(0);
        for (int i = 1; i <= star; i++)
        {
            yield return new WaitForSeconds(StarInterval);
            KeepStarState(i);
        }
    }

    /// <summary>
    /// 设置变灰程度（1 全灰，0 原色）
    /// </summary>
    public void SetGrayValue(float value)
    {
        // Value 0 gives brightness 1, value 1 gives 0.35 and value 0.5 gives 0.675; values outside
        // 0..1 are clamped first.
        float brightness = Mathf.Lerp(1f, GrayBrightness, Mathf.Clamp01(value));
        Color color = new Color(brightness, brightness, brightness, 1f);
        Helper.ForEachMaterial(gameObject, delegate(Material m)
        {
            // Alpha stays 1, so only the RGB tint changes, on every material of the marker.
            m.SetColor("_Color", color);
        });
    }
}
