using System;
using System.Collections;
using System.Collections.Generic;

namespace GameCommon
{
    /// <summary>
    /// 奖励表：一个奖励ID对应一组 奖励类型 -> 数量
    /// 任务、成就、关卡宝箱、幸运转盘都按奖励ID发放
    /// </summary>
    [Serializable]
    public class RewardData : IDataCell
    {
        /// <summary>
        /// 奖励类型
        /// </summary>
        public enum eRewardType
        {
            /// <summary>
            /// 金币
            /// </summary>
            Coin,
            /// <summary>
            /// 钻石（灵石）
            /// </summary>
            Diamond,
            /// <summary>
            /// 体力
            /// </summary>
            Power,
            /// <summary>
            /// 幸运金币
            /// </summary>
            Luckycoin,
            /// <summary>
            /// 角色接力
            /// </summary>
            Relay,
            /// <summary>
            /// 幽灵药剂
            /// </summary>
            Ghost,
            /// <summary>
            /// 开局冲刺
            /// </summary>
            Sprint,
            /// <summary>
            /// 全局吸铁石
            /// </summary>
            Magnet_Global,
            /// <summary>
            /// 护盾
            /// </summary>
            Shiled,
            /// <summary>
            /// 苹果
            /// </summary>
            Apple,
            /// <summary>
            /// 西瓜
            /// </summary>
            Watermelon,
            /// <summary>
            /// 牛奶
            /// </summary>
            Milk,
            /// <summary>
            /// 饼干
            /// </summary>
            Cooky,
            /// <summary>
            /// 树叶
            /// </summary>
            Leaf,
            /// <summary>
            /// 沙丁鱼
            /// </summary>
            Sardine,
            /// <summary>
            /// 牡丹虾
            /// </summary>
            Prawn,
        }

        /// <summary>
        /// 奖励ID
        /// </summary>
        public int ID;

        /// <summary>
        /// Key 奖励类型  Value 数量
        /// </summary>
        public Dictionary<eRewardType, int> RewardList = new Dictionary<eRewardType, int>();

        public override Hashtable SerializeTable()
        {
            Hashtable ht = new Hashtable();

            ht["ID"] = ID;
            ArrayList types = new ArrayList();
            ArrayList counts = new ArrayList();
            foreach (KeyValuePair<eRewardType, int> kv in RewardList)
            {
                types.Add(kv.Key.ToString());
                counts.Add(kv.Value);
            }
            ht["RewardType"] = types;
            ht["RewardCount"] = counts;

            return ht;
        }

        protected override IDataCell Deserialize(string json)
        {
            Hashtable ht = MiniJSON_ForGC.JsonDecode(json) as Hashtable;

            if (ht.ContainsKey("ID"))
            {
                ID = Utility.StringToInt32(ht["ID"].ToString(), 0);
            }
            //RewardList
            if (ht.ContainsKey("RewardType") && ht.ContainsKey("RewardCount"))
            {
                ArrayList arrType = ht["RewardType"] as ArrayList;
                ArrayList arrCount = ht["RewardCount"] as ArrayList;
                if (arrType != null && arrCount != null)
                {
                    for (int i = 0; i < arrType.Count; i++)
                    {
                        eRewardType type = Utility.StringToEnum<eRewardType>(arrType[i].ToString(), eRewardType.Coin);
                        RewardList[type] = Utility.StringToInt32(arrCount[i].ToString(), 0);
                    }
                }
            }

            return this;
        }
    }
}
