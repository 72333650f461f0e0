namespace GameCommon
{
    /// <summary>
    /// 开局道具类型（ItemsData 表的 Protype，名字即道具图标名）
    /// </summary>
    public enum ProType
    {
        /// <summary>
        /// 随机道具
        /// </summary>
        RadomPro = 1,
        /// <summary>
        /// 护盾
        /// </summary>
        ProtectionPro = 2,
        /// <summary>
        /// 开局加速
        /// </summary>
        StartAddSpeedPro = 3,
        /// <summary>
        /// 吸铁石
        /// </summary>
        MagentPro = 4,
        /// <summary>
        /// 角色接力
        /// </summary>
        RolerelayPro = 5,
        /// <summary>
        /// 幽灵药剂
        /// </summary>
        GhostDrugPro = 6,
    }
}
