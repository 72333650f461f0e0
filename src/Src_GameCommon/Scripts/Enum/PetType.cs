namespace GameCommon
{
    /// <summary>
    /// 宠物类型，数值即出阵的宠物槽位（SaveDataManager.GetPetInPos）
    /// </summary>
    public enum PetType
    {
        /// <summary>
        /// 坐骑宠物（狼）
        /// </summary>
        Mount = 1,
        /// <summary>
        /// 技能宠物（企鹅）
        /// </summary>
        Skill = 2,
        /// <summary>
        /// 属性加成宠物（猫）
        /// </summary>
        PropertyAddtion = 3,
    }
}
