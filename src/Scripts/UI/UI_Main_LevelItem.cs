/*
 * Shows one level goal as a current count against a target, with an icon named after its task
 * condition type. UI_Main sets it up through InitData and then calls UpdateData with counts. The
 * background sprite changes once the count reaches the target.
 */
using UnityEngine;
using GameCommon;



public class UI_Main_LevelItem : MonoBehaviour
{
    public TaskData.eTaskConditionType TaskType;



    public UISprite LevelBgMark;
    public UISprite LevelTaskType;
    public UILabel LevelTaskTarget;
    public UILabel LevelTaskCurrent;
    #region 任务背景图片
    private const string ComplateSpriteName_Long = "changtiao1";
    private const string ComplateSpriteName_Short = "duantiao1";

    // 任务未完成时的背景 长条 短条
    private const string SpriteName_Long = "changtiao1";
    private const string SpriteName_Short = "duantiao1";


    #endregion
    void Start()
    {


    }

    void Update()
    {

    }

    /// <summary>
    /// Stores the task type that UpdateData filters on and sets the icon sprite to the enum name.
    /// If the background sprite name contains one of the two base names, it is reset to that base
    /// name.
    /// </summary>
    public void InitData(string curCount,string maxCount, TaskData.eTaskConditionType taskType)
    {
        LevelTaskCurrent.text = curCount;
        LevelTaskTarget.text = maxCount;
        TaskType = taskType;
        LevelTaskType.spriteName = taskType.ToString();
        LevelTaskType.MakePixelPerfect();
        if (LevelBgMark.spriteName.Contains(SpriteName_Long))
        {
            LevelBgMark.spriteName = SpriteName_Long;
        }
        if (LevelBgMark.spriteName.Contains(SpriteName_Short))
        {
            LevelBgMark.spriteName = SpriteName_Short;
        }
    }
    public void UpdateData(string curCount,TaskData.eTaskConditionType taskType)
    {
        // Updates for other task types are ignored.
        if (TaskType == taskType)
        {
            LevelTaskCurrent.text = curCount;
            // Both labels must parse as ints. Targets of four or more characters use the long
            // background: "1000" picks long, "500" picks short.
            if (int.Parse(LevelTaskCurrent.text) >= int.Parse(LevelTaskTarget.text))
            {
                if (LevelTaskTarget.text.Length >= 4)
                {
                    LevelBgMark.spriteName = ComplateSpriteName_Long;
                }
                else
                {
                    LevelBgMark.spriteName = ComplateSpriteName_Short;
                }
            }
        }
    }

}
