/// <summary>
/// 界面之间通讯的事件类型
/// 由 UIManager.RegisterUIEventHander 注册，UIManager.UIEventNotify 派发
/// </summary>
public enum UIEventType
{
    OnShowUI,               //界面显示，参数为界面的Transform（UIManager派发）
    UpdataCoinData,         //金币/钻石/体力数据更新
    QualityChanged,         //画质改变，参数为画质等级名
    PlayTilieffect,         //播放体力消耗特效，参数为目标物体
    IsPlayCartoon,          //开场动画播放结束
    UIMenuPart,             //主菜单部分显示/隐藏，参数bool
    UIMenuPetShow,          //主菜单宠物展示
    UITaskPart,             //主菜单任务部分
    UIShowTip,              //提示
    ShowMainTips,           //主界面提示
    ShowTaskTimeout,        //限时任务剩余时间，参数秒数
    NotifyTimeTaskChanged,  //限时任务改变
    ShowPoints,             //分数
    ShowPointsEffect,       //分数特效
    ShowDisctance,          //距离
    ShowRewardProgress,     //奖励进度
    ShowLogoEffect,         //标题特效，参数为文字
    BossFaceControl,        //Boss头像
    CD_PetSkill,            //宠物技能冷却
    CD_PetMount,            //坐骑冷却
    LevelTargetUpdate,      //关卡目标更新
    IsShowPetskill,         //显示宠物技能
    Playlveffect,           //播放升级特效
}
