/*
 * Holds one row of the pet evolution skill table and converts it to and from JSON-shaped data.
 * SerializeTable writes the scalar fields and splits the EvolveSkills dictionary into two parallel
 * lists: SkillID holds the enum names and SkillParam holds the values. Deserialize reads the same
 * keys back and zips the two lists into the dictionary by index. A key missing from the input
 * leaves that field's current value.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace GameCommon
{
    /// <summary>
    /// 宠物进化技能表
    /// 每行是一只宠物的一个技能组（ID 在整张表中唯一），组内列出可选的技能及其参数；
    /// RelateID 为 "0" 的组是第一次进化的选项，其余的组在选过 "组ID,技能ID" 之后出现
    /// </summary>
    [Serializable]
    public class PetEvolveData : IDataCell
    {
        /// <summary>
        /// 进化技能（数值即存档中的技能ID）
        /// </summary>
        public enum EvolveSkill
        {
            /// <summary>
            /// 技能冷却缩短
            /// </summary>
            E_CoolDown = 1,
            /// <summary>
            /// 技能持续时间增加
            /// </summary>
            E_Duration = 2,
            /// <summary>
            /// 冲刺技能
            /// </summary>
            E_RideAndSprint = 3,
            /// <summary>
            /// 宝石回复技能
            /// </summary>
            E_CollectGem = 4,
            /// <summary>
            /// 开局释放技能与真实之眼
            /// </summary>
            E_StartEnergyFullAndRealeyes = 5,
            /// <summary>
            /// 表现加成
            /// </summary>
            E_ScoreAddtion = 6,
            /// <summary>
            /// 金币加成
            /// </summary>
            E_CoinAddtion = 7,
            /// <summary>
            /// 宝石增长量
            /// </summary>
            E_CollectGemAddtion = 8,
            /// <summary>
            /// 三段跳
            /// </summary>
            E_AddJump3 = 9,
            /// <summary>
            /// 开局释放技能
            /// </summary>
            E_StartEnergyFull = 10,
        }

        /// <summary>
        /// 技能组ID
        /// </summary>
        public int ID;

        /// <summary>
        /// 宠物ID
        /// </summary>
        public int PetID;

        /// <summary>
        /// 前置选择 "组ID,技能ID"，"0" 为第一次进化
        /// </summary>
        public string RelateID = "0";

        /// <summary>
        /// Key 技能  Value 参数
        /// </summary>
        public Dictionary<EvolveSkill, float> EvolveSkills = new Dictionary<EvolveSkill, float>();

        public override Hashtable SerializeTable()
        {
            Hashtable ht = new Hashtable();

            ht["ID"] = ID;
            ht["PetID"] = PetID;
            ht["RelateID"] = RelateID;
            // Both lists are filled in the same loop, so position i in SkillID and position i in
            // SkillParam describe the same dictionary entry.
            ArrayList skills = new ArrayList();
            ArrayList args = new ArrayList();
            foreach (KeyValuePair<EvolveSkill, float> kv in EvolveSkills)
            {
                // The enum member name is written, not its number, and that name is the text
                // Deserialize later hands to StringToEnum.
                skills.Add(kv.Key.ToString());
                args.Add(kv.Value);
            }
            ht["SkillID"] = skills;
            ht["SkillParam"] = args;

            return ht;
        }

        protected override IDataCell Deserialize(string json)
        {
            Hashtable ht = MiniJSON_ForGC.JsonDecode(json) as Hashtable;

            if (ht.ContainsKey("ID"))
            {
                // The value is turned into text before parsing, so a JSON number and a JSON string
                // both go through the same StringToInt32 call, with 0 as the default.
                ID = Utility.StringToInt32(ht["ID"].ToString(), 0);
            }
            if (ht.ContainsKey("PetID"))
            {
                PetID = Utility.StringToInt32(ht["PetID"].ToString(), 0);
            }
            if (ht.ContainsKey("RelateID"))
            {
                // If the key is absent, RelateID keeps its initial "0", so the row counts as a
                // first-evolution group.
                RelateID = Utility.StringToString(ht["RelateID"].ToString(), "0");
            }
            //EvolveSkills
            if (ht.ContainsKey("SkillID") && ht.ContainsKey("SkillParam"))
            {
                ArrayList arrSkill = ht["SkillID"] as ArrayList;
                ArrayList arrParam = ht["SkillParam"] as ArrayList;
                if (arrSkill != null && arrParam != null)
                {
                    // The dictionary is not cleared first, so existing entries stay, and a skill
                    // named twice keeps the parameter from its later position. Example: SkillID
                    // [E_CoolDown, E_Duration] with SkillParam [0.2, 3] gives {E_CoolDown: 0.2,
                    // E_Duration: 3}.
                    for (int i = 0; i < arrSkill.Count; i++)
                    {
                        EvolveSkill skill = Utility.StringToEnum<EvolveSkill>(arrSkill[i].ToString(), EvolveSkill.E_CoolDown);
                        EvolveSkills[skill] = Utility.StringToSingle(arrParam[i].ToString(), 0f);
                    }
                }
            }

            // Returns the same instance it filled, not a new object.
            return this;
        }
    }
}
