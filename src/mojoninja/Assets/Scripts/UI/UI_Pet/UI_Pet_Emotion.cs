using UnityEngine;

/// <summary>
/// 宠物表情
/// </summary>
#region 宠物表情

public class UI_Pet_Emotion : MonoBehaviour
{
    /// <summary>
    /// 表情图片
    /// </summary>
    [SerializeField]
    UISprite mSpriteEmotion;

    /// <summary>
    /// 点1图片
    /// </summary>
    [SerializeField]
    UISprite mSpritePoint1;
    /// <summary>
    /// 点2图片
    /// </summary>
    [SerializeField]
    UISprite mSpritePoint2;

    /// <summary>
    /// 设置表情图片
    /// </summary>
    public string SetEmotionImg
    {
        // Write-only; sets the emotion sprite by name.
        set { mSpriteEmotion.spriteName = value; }
    }
    /// <summary>
    /// 模型名字
    /// </summary>
    string mModelName;
    public string ModelName
    {
        get { return mModelName; }
        set { this.mModelName = value; }
    }

    /// <summary>
    /// The points are hidden on both enable and disable, so they appear only after StartAnimation.
    /// </summary>
    void OnEnable()
    {
        CloseAnimation();
    }

    void OnDisable()
    {
        CloseAnimation();
    }


    #region 闪动动画
    /// <summary>
    /// 开始动画
    /// </summary>
    public void StartAnimation()
    {
        SetActive4Point(true);
    }

    /// <summary>
    /// 删除动画
    /// </summary>
    public void CloseAnimation()
    {
        SetActive4Point(false);
    }

    /// <summary>
    /// 设置显示或者隐藏
    /// </summary>
    /// <param name="isShow"></param>
    private void SetActive4Point(bool isShow)
    {
        // NGUITools.SetActive switches the GameObject together with its children.
        NGUITools.SetActive(mSpritePoint1.gameObject, isShow);
        NGUITools.SetActive(mSpritePoint2.gameObject, isShow);
    }
    #endregion
}
#endregion
