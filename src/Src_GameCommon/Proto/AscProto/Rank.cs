/*
 * Holds one entry of the starting rank list (a player ID, a name and a base score) and converts it
 * to and from a flat Hashtable. Deserialize overwrites each field only when its key is present and
 * returns the same instance.
 */
using System;
using System.Collections;

namespace GameCommon
{
    /// <summary>
    /// 排行榜初始名单（无尽模式的本地排行，BaseScore 为基础分数）
    /// </summary>
    [Serializable]
    public class Rank : IDataCell
    {
        /// <summary>
        /// 玩家ID（-1 为玩家自己）
        /// </summary>
        public int ID;

        /// <summary>
        /// 玩家名字
        /// </summary>
        public string PlayerName = string.Empty;

        /// <summary>
        /// 基础分数
        /// </summary>
        public int BaseScore;

        public override Hashtable SerializeTable()
        {
            Hashtable ht = new Hashtable();

            ht["ID"] = ID;
            ht["PlayerName"] = PlayerName;
            // The three keys written here are exactly the ones Deserialize looks for.
            ht["BaseScore"] = BaseScore;

            return ht;
        }

        protected override IDataCell Deserialize(string json)
        {
            Hashtable ht = MiniJSON_ForGC.JsonDecode(json) as Hashtable;

            if (ht.ContainsKey("ID"))
            {
                ID = Utility.StringToInt32(ht["ID"].ToString(), 0);
            }
            if (ht.ContainsKey("PlayerName"))
            {
                PlayerName = Utility.StringToString(ht["PlayerName"].ToString(), string.Empty);
            }
            if (ht.ContainsKey("BaseScore"))
            {
                BaseScore = Utility.StringToInt32(ht["BaseScore"].ToString(), 0);
            }

            return this;
        }
    }
}
