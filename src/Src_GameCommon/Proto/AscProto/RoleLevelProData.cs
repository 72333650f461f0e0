/*
 * Role level table row that writes three integers to a Hashtable and reads them back from JSON.
 * Deserialize overwrites only fields whose key is present, so a missing key keeps the field's
 * initial value, such as LevelUpType 1.
 */
using System;
using System.Collections;

using UnityEngine;

namespace GameCommon
{
    /// <summary>
    /// 角色升级表
    /// </summary>
    [Serializable]
    public class RoleLevelProData : IDataCell
    {
        /// <summary>
        /// 角色等级
        /// </summary>
        public int RoleLevel;

        public int LevelUpType = 1;
        /// <summary>
        /// 升级数量
        /// </summary>
        public int LevelUpNum;

        public override System.Collections.Hashtable SerializeTable()
        {
            Hashtable ht = new Hashtable();

            ht["RoleLevel"] = RoleLevel;
            ht["LevelUpType"] = LevelUpType;
            ht["LevelUpNum"] = LevelUpNum;

            return ht;
        }

        protected override IDataCell Deserialize(string json)
        {
            Hashtable ht = MiniJSON_ForGC.JsonDecode(json) as Hashtable;

            //id
            if (ht.ContainsKey("RoleLevel"))
            {
                // An empty value becomes 0; a non-numeric value makes Convert.ToInt32 inside
                // Utility throw.
                RoleLevel = Utility.StringToInt32(ht["RoleLevel"].ToString(), 0);
            }
            if (ht.ContainsKey("LevelUpType"))
            {
                LevelUpType = Utility.StringToInt32(ht["LevelUpType"].ToString(), 0);
            }
            if (ht.ContainsKey("LevelUpNum"))
            {
                LevelUpNum = Utility.StringToInt32(ht["LevelUpNum"].ToString(), 0);
            }

            return this;
        }
    }
}
