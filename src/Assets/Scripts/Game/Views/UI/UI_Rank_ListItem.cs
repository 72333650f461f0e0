/*
 * Renders one row of the ranking list from the UI_Rank_ListItemData the list passes in. A null
 * item turns the row into an ellipsis placeholder and hides every other part. Otherwise all parts
 * are shown, the row is styled for the local player or for others, and name, rank and score are
 * written. Rank is always shown as text, with the rank sprite hidden.
 */
using UnityEngine;
/// <summary>
///  排行榜UI的列表中的item项
/// </summary>
public class UI_Rank_ListItem : BaseListItem
{
    /// <summary>
    /// 昵称文本
    /// </summary>
    [SerializeField]
    private UILabel mLabelName = null;

    /// <summary>
    /// 排除文本
    /// </summary>
    [SerializeField]
    private UILabel mLabelRank = null;

    /// <summary>
    /// 排名图片
    /// </summary>
    [SerializeField]
    private UISprite mSpriteRank = null;

    /// <summary>
    /// 得分文本
    /// </summary>
    [SerializeField]
    private UILabel mLabelScore = null;

    /// <summary>
    /// 元素背景
    /// </summary>
    [SerializeField]
    private UISprite mSpriteBg = null;

    /// <summary>
    /// 显示省略号
    /// </summary>
    [SerializeField]
    private GameObject mPoints = null;

    /// <summary>
    /// 最高分小图标
    /// </summary>
    [SerializeField]
    private UISprite mSpriteHighScore = null;

    /// <summary>
    /// Row data handed to the list as object; rank, score and id stay at -1 until they are filled
    /// in.
    /// </summary>
    public class UI_Rank_ListItemData
    {
        public string name;
        public int rank = -1;
        public int score = -1;
        public int id = -1;
        public int index;
        public bool isMe;
    }

    private bool isMe = false;
    private bool IsMe
    {
        get
        {
            return isMe;
        }
        set
        {
            isMe = value;
        }
    }

    #region Overrider
    public override void OnSetItemData(int index, object obj)
    {
        base.OnSetItemData(index, obj);
        // Casting a null object gives null, which selects the placeholder; a non-null object of
        // any other type throws InvalidCastException.
        UI_Rank_ListItemData val = (UI_Rank_ListItemData)obj;

        if (val == null)
        {
            MarkPoint();
        }
        else
        {
            if (val.isMe)
            {
                MarkMe();
            }
            else
            {
                MarkNotMe();
            }
            // MarkNotPoint runs here so a row that was a placeholder becomes visible again;
            // SetRank then hides the rank sprite that MarkNotPoint just showed.
            MarkNotPoint();
            SetName(val.name);
            SetRank(val.rank);
            SetScore(val.score);
        }
    }

    public override void OnStopedList()
    {
        base.OnStopedList();
    }
    #endregion

    #region 功能函数
    private void SetName(string name)
    {
        mLabelName.text = name;
    }

    private void SetRank(int rank)
    {
        // For every rank the sprite is hidden and the number is shown as text.
        NGUITools.SetActive(mSpriteRank.gameObject, false);
        NGUITools.SetActive(mLabelRank.gameObject, true);
        mLabelRank.text = rank.ToString();
    }
    private void SetScore(int score)
    {
        mLabelScore.text = score.ToString();
    }

    private void MarkMe()
    {
        IsMe = true;
        mLabelName.color = Color.white;
        mLabelName.effectStyle = UILabel.Effect.Outline;
        // Colours are hex bytes divided by 255: 0xaa gives about 0.667 red, 0xeb about 0.922 green
        // and 0x0e about 0.055 blue.
        mLabelName.effectColor = new Color(0xaa / 255.0f, 0xeb / 255.0f, 0x0e / 255.0f, 1.0f);
        mSpriteBg.spriteName = "UI_ListItem_Mine";
        mSpriteHighScore.color = new Color(0x7b / 255.0f, 0xd6 / 255.0f, 0x05 / 255.0f, 1.0f);
    }

    private void MarkNotMe()
    {
        IsMe = false;

        // Resets everything MarkMe changed, so a reused row never keeps the player's outline or
        // background.
        mLabelName.color = new Color(0xe3 / 255.0f, 0xb5 / 255.0f, 0x08 / 255.0f, 1.0f);
        mLabelName.effectStyle = UILabel.Effect.None;
        mSpriteBg.spriteName = "UI_ListItem_Common";
        mSpriteHighScore.color = new Color(0xe5 / 255.0f, 0xc4 / 255.0f, 0x84 / 255.0f, 1.0f);
    }

    private void MarkPoint()
    {
        //省略
        NGUITools.SetActive(mPoints, true);
        // Every part except the ellipsis is hidden, including the background.
        NGUITools.SetActive(mLabelName.gameObject, false);
        NGUITools.SetActive(mLabelRank.gameObject, false);
        NGUITools.SetActive(mSpriteRank.gameObject, false);
        NGUITools.SetActive(mLabelScore.gameObject, false);
        NGUITools.SetActive(mSpriteBg.gameObject, false);
        NGUITools.SetActive(mSpriteHighScore.gameObject, false);
    }

    private void MarkNotPoint()
    {
        //不省略
        NGUITools.SetActive(mPoints, false);
        NGUITools.SetActive(mLabelName.gameObject, true);
        NGUITools.SetActive(mLabelRank.gameObject, true);
        NGUITools.SetActive(mSpriteRank.gameObject, true);
        NGUITools.SetActive(mLabelScore.gameObject, true);
        NGUITools.SetActive(mSpriteBg.gameObject, true);
        NGUITools.SetActive(mSpriteHighScore.gameObject, true);
    }
    #endregion

}
