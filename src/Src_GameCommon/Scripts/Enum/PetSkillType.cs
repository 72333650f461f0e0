namespace GameCommon
{
    /// <summary>
    /// 宠物技能类型
    /// </summary>
    public enum PetSkillType
    {
        /// <summary>
        /// 无（坐骑宠物的技能由进化技能决定）
        /// </summary>
        None = 0,
        /// <summary>
        /// 全屏清除怪物
        /// </summary>
        FullScreenClearMonster = 1,
        /// <summary>
        /// 表现加成
        /// </summary>
        ScoreAddtion = 2,
    }
}
