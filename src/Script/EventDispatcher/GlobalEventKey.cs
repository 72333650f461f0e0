using UnityEngine;

/// <summary>
/// The string values are the event keys, so two constants with the same text would share
/// subscribers.
/// </summary>
public class GlobalEventKey
{
    public const string LoadScene_Ok = "Load_Scene_Ok_G";

    public const string LoadSceneInteract_Ok = "Event_Load_Scene_Ok_G";

    /// <summary>
    /// 加载新场景交互物体，参数：string hintID（2018版本，新增区域物体）
    /// </summary>
    public const string LoadInteractObjects = "Load_Interact_Objects";

    public const string TaskConditionChange = "Task_Condition_Change";    // 任务完成进度刷新，参数： KeyValuePair eTaskConditionType, int value
    //新任务条件，可不需要完成 TaskJumpSceneScript.SceneTask 说明特殊任务处理
    public const string TaskConditionChangeOther = "Task_Condition_Change_Other";    // 任务完成进度刷新，参数： KeyValuePair eTaskConditionType, int value
    /// <summary>
    /// NotifyLevelMode sends the level ID as a boxed int.
    /// </summary>
    public const string TaskLevelMode = "Task_Level_Mode";    // 任务完成进度刷新，参数： levelID
    /// <summary>
    /// NotifyAchieveChanged sends KeyValuePair&lt;AchieveData.eAchieveConditionType, int&gt; as its
    /// parameter.
    /// </summary>
    public const string AchieveConditionChange = "Achieve_Condition_Change";    // 成就任务完成进度刷新，参数： KeyValuePair eTaskConditionType, int value
    public const string PetSkillUsed = "Pet_Skill_Used";                        // 精灵技能使用次数刷新，参数： eTaskConditionType
    public const string EnterNewScene = "Enter_New_Scene";                        // 进入新场景，参数： string new scene ResName
    public const string TravelSpeedUp = "Travel_Speed_Up";                        // 次元穿梭速度提升，参数：int 提升倍数
}
