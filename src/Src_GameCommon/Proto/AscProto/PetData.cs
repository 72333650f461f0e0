/*
 * Describes one pet row: slot type, skill kind, skill name and base value, cooldown, duration,
 * level cap, description, model, follow style, purchase currency and price. SerializeTable writes
 * the three enum fields by member name and the other fields as their own types. Deserialize reads
 * the same keys back, parsing every value from its string form through Utility helpers. Absent
 * keys keep their initializers. It fills the instance in place and returns it, so FromJson on a
 * new object gives one complete row.
 */
using System;
using System.Collections;

namespace GameCommon
{
    /// <summary>
    /// 宠物主表（ID 与 PetAssetManager.PetSystemName 一致：1 企鹅，2 狼，3 猫）
    /// </summary>
    [Serializable]
    public class PetData : IDataCell
    {
        /// <summary>
        /// 宠物ID
        /// </summary>
        public int ID;

        /// <summary>
        /// 宠物类型（决定出阵的宠物槽）
        /// </summary>
        public PetType PType = PetType.Skill;

        /// <summary>
        /// 技能类型
        /// </summary>
        public PetSkillType SkillType = PetSkillType.None;

        /// <summary>
        /// 技能名字
        /// </summary>
        public string SkillName = string.Empty;

        /// <summary>
        /// 技能基础值
        /// </summary>
        public float SkillBaseData;

        /// <summary>
        /// 技能冷却时间
        /// </summary>
        public float SkillCoolDown;

        /// <summary>
        /// 技能持续时间
        /// </summary>
        public float SkillDuration;

        /// <summary>
        /// 等级上限
        /// </summary>
        public int MaxLevel;

        /// <summary>
        /// 介绍
        /// </summary>
        public string PetDesc = string.Empty;

        /// <summary>
        /// 未升级时的模型预制名
        /// </summary>
        public string Model = string.Empty;

        /// <summary>
        /// 是否落地跟随（0 飞行，1 落地）
        /// </summary>
        public int IsGround;

        /// <summary>
        /// 购买货币
        /// </summary>
        public PetFoodData.CostType CType = PetFoodData.CostType.Coin;

        /// <summary>
        /// 价格
        /// </summary>
        public int Price;

        public override Hashtable SerializeTable()
        {
            Hashtable ht = new Hashtable();

            ht["ID"] = ID;
            ht["PType"] = PType.ToString();
            ht["SkillType"] = SkillType.ToString();
            ht["SkillName"] = SkillName;
            // The three float fields are stored as floats, and Deserialize reads them back through
            // their string form with StringToSingle.
            ht["SkillBaseData"] = SkillBaseData;
            ht["SkillCoolDown"] = SkillCoolDown;
            ht["SkillDuration"] = SkillDuration;
            ht["MaxLevel"] = MaxLevel;
            ht["PetDesc"] = PetDesc;
            ht["Model"] = Model;
            // IsGround stays an int in both directions rather than a bool, so the table holds 0 or
            // 1.
            ht["IsGround"] = IsGround;
            // The currency is written as a member name of PetFoodData.CostType, so table values
            // must use that enum's names.
            ht["CType"] = CType.ToString();
            ht["Price"] = Price;

            return ht;
        }

        protected override IDataCell Deserialize(string json)
        {
            Hashtable ht = MiniJSON_ForGC.JsonDecode(json) as Hashtable;

            if (ht.ContainsKey("ID"))
            {
                ID = Utility.StringToInt32(ht["ID"].ToString(), 0);
            }
            if (ht.ContainsKey("PType"))
            {
                // PType falls back to Skill and SkillType to None, the values these fields start
                // with, so a missing key and the fallback give the same result.
                PType = Utility.StringToEnum<PetType>(ht["PType"].ToString(), PetType.Skill);
            }
            if (ht.ContainsKey("SkillType"))
            {
                SkillType = Utility.StringToEnum<PetSkillType>(ht["SkillType"].ToString(), PetSkillType.None);
            }
            if (ht.ContainsKey("SkillName"))
            {
                SkillName = Utility.StringToString(ht["SkillName"].ToString(), string.Empty);
            }
            if (ht.ContainsKey("SkillBaseData"))
            {
                SkillBaseData = Utility.StringToSingle(ht["SkillBaseData"].ToString(), 0f);
            }
            if (ht.ContainsKey("SkillCoolDown"))
            {
                SkillCoolDown = Utility.StringToSingle(ht["SkillCoolDown"].ToString(), 0f);
            }
            if (ht.ContainsKey("SkillDuration"))
            {
                SkillDuration = Utility.StringToSingle(ht["SkillDuration"].ToString(), 0f);
            }
            if (ht.ContainsKey("MaxLevel"))
            {
                MaxLevel = Utility.StringToInt32(ht["MaxLevel"].ToString(), 0);
            }
            if (ht.ContainsKey("PetDesc"))
            {
                PetDesc = Utility.StringToString(ht["PetDesc"].ToString(), string.Empty);
            }
            if (ht.ContainsKey("Model"))
            {
                Model = Utility.StringToString(ht["Model"].ToString(), string.Empty);
            }
            if (ht.ContainsKey("IsGround"))
            {
                IsGround = Utility.StringToInt32(ht["IsGround"].ToString(), 0);
            }
            if (ht.ContainsKey("CType"))
            {
                // The currency fallback is Coin, which again matches the field's initializer.
                CType = Utility.StringToEnum<PetFoodData.CostType>(ht["CType"].ToString(), PetFoodData.CostType.Coin);
            }
            if (ht.ContainsKey("Price"))
            {
                Price = Utility.StringToInt32(ht["Price"].ToString(), 0);
            }

            return this;
        }
    }
}
