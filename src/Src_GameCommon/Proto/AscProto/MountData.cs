/*
 * Describes one mount row: display text, model name, star count, unlock method and cost, and two
 * skill slots. SerializeTable writes the numeric fields as numbers and the three enum fields as
 * their member names. Deserialize reads the same keys, parsing each value from its string form
 * through Utility helpers with fallbacks. Any field whose key is absent keeps its initializer.
 * Both methods share one key set, so a written row reads back to the same values.
 */
using System;
using System.Collections;

namespace GameCommon
{
    /// <summary>
    /// 坐骑表（ID 即表中序号，从 1 开始）
    /// </summary>
    [Serializable]
    public class MountData : IDataCell
    {
        /// <summary>
        /// 解锁方式（MountAssetManager 按 0 判断碎片解锁）
        /// </summary>
        public enum eMountUnlockType
        {
            /// <summary>
            /// 宠物碎片
            /// </summary>
            Petchip = 0,
            /// <summary>
            /// 金币
            /// </summary>
            Coin = 1,
            /// <summary>
            /// 钻石
            /// </summary>
            Diamond = 2,
        }

        /// <summary>
        /// 坐骑技能
        /// </summary>
        public enum eMountSkillType
        {
            /// <summary>
            /// 无特殊技能
            /// </summary>
            All = 0,
            /// <summary>
            /// 飞行时吸取金币
            /// </summary>
            FlyTakeCoin = 1,
        }

        /// <summary>
        /// 坐骑ID
        /// </summary>
        public int ID;

        /// <summary>
        /// 名字
        /// </summary>
        public string Name = string.Empty;

        /// <summary>
        /// 介绍
        /// </summary>
        public string Details = string.Empty;

        /// <summary>
        /// 模型预制名
        /// </summary>
        public string Model = string.Empty;

        /// <summary>
        /// 星级
        /// </summary>
        public int StarCount;

        /// <summary>
        /// 解锁方式
        /// </summary>
        public eMountUnlockType MountUnlock = eMountUnlockType.Coin;

        /// <summary>
        /// 解锁所需数量
        /// </summary>
        public int UnlockCount;

        /// <summary>
        /// 技能一
        /// </summary>
        public eMountSkillType MountSkillOne = eMountSkillType.All;

        /// <summary>
        /// 技能二
        /// </summary>
        public eMountSkillType MountSkillTwo = eMountSkillType.All;

        public override Hashtable SerializeTable()
        {
            Hashtable ht = new Hashtable();

            ht["ID"] = ID;
            ht["Name"] = Name;
            ht["Details"] = Details;
            ht["Model"] = Model;
            ht["StarCount"] = StarCount;
            // Enum fields are stored by member name, so table text must use names such as Coin or
            // FlyTakeCoin rather than the numbers.
            ht["MountUnlock"] = MountUnlock.ToString();
            ht["UnlockCount"] = UnlockCount;
            ht["MountSkillOne"] = MountSkillOne.ToString();
            ht["MountSkillTwo"] = MountSkillTwo.ToString();

            return ht;
        }

        /// <summary>
        /// Fills this instance in place and returns it. Fields whose keys are present are
        /// overwritten, and earlier values stay for keys that are absent.
        /// </summary>
        protected override IDataCell Deserialize(string json)
        {
            Hashtable ht = MiniJSON_ForGC.JsonDecode(json) as Hashtable;

            if (ht.ContainsKey("ID"))
            {
                ID = Utility.StringToInt32(ht["ID"].ToString(), 0);
            }
            if (ht.ContainsKey("Name"))
            {
                Name = Utility.StringToString(ht["Name"].ToString(), string.Empty);
            }
            if (ht.ContainsKey("Details"))
            {
                Details = Utility.StringToString(ht["Details"].ToString(), string.Empty);
            }
            if (ht.ContainsKey("Model"))
            {
                Model = Utility.StringToString(ht["Model"].ToString(), string.Empty);
            }
            if (ht.ContainsKey("StarCount"))
            {
                StarCount = Utility.StringToInt32(ht["StarCount"].ToString(), 0);
            }
            if (ht.ContainsKey("MountUnlock"))
            {
                // The fallback passed here is Coin, the same value the field starts with.
                MountUnlock = Utility.StringToEnum<eMountUnlockType>(ht["MountUnlock"].ToString(), eMountUnlockType.Coin);
            }
            if (ht.ContainsKey("UnlockCount"))
            {
                UnlockCount = Utility.StringToInt32(ht["UnlockCount"].ToString(), 0);
            }
            if (ht.ContainsKey("MountSkillOne"))
            {
                // Both skill slots fall back to All (0), the same as their initializers.
                MountSkillOne = Utility.StringToEnum<eMountSkillType>(ht["MountSkillOne"].ToString(), eMountSkillType.All);
            }
            if (ht.ContainsKey("MountSkillTwo"))
            {
                MountSkillTwo = Utility.StringToEnum<eMountSkillType>(ht["MountSkillTwo"].ToString(), eMountSkillType.All);
            }

            return this;
        }
    }
}
