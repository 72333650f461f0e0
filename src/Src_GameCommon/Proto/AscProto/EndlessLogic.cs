/*
 * Holds one row of the endless-mode scene order table and converts it to and from the JSON object
 * form used by table files. SerializeTable writes the four fields under the same keys that
 * Deserialize reads, so a row round-trips. Deserialize overwrites only the keys present and keeps
 * the initial values for the rest.
 */
using System;
using System.Collections;

namespace GameCommon
{
    /// <summary>
    /// 无尽模式的场景顺序表
    /// 每行是一个场景组（id 对应 SceneList 的 group），按表中顺序排队加载；
    /// loopFlag 为真的组跑完后重新排到队尾；fileSuffix 加在布局文件名 lm_场景名 后面；
    /// 只使用 version == 2 的行
    /// </summary>
    [Serializable]
    public class EndlessLogic : IDataCell
    {
        /// <summary>
        /// 场景组ID
        /// </summary>
        public int id;

        /// <summary>
        /// 布局文件后缀
        /// </summary>
        public string fileSuffix = string.Empty;

        /// <summary>
        /// 是否循环
        /// </summary>
        public bool loopFlag;

        /// <summary>
        /// 配置版本
        /// </summary>
        public int version;

        public override Hashtable SerializeTable()
        {
            Hashtable ht = new Hashtable();

            ht["id"] = id;
            ht["fileSuffix"] = fileSuffix;
            ht["loopFlag"] = loopFlag;
            ht["version"] = version;

            return ht;
        }

        protected override IDataCell Deserialize(string json)
        {
            Hashtable ht = MiniJSON_ForGC.JsonDecode(json) as Hashtable;

            if (ht.ContainsKey("id"))
            {
                id = Utility.StringToInt32(ht["id"].ToString(), 0);
            }
            // Unlike the other keys, fileSuffix is also skipped when its value is JSON null,
            // leaving the empty default.
            if (ht.ContainsKey("fileSuffix") && ht["fileSuffix"] != null)
            {
                fileSuffix = Utility.StringToString(ht["fileSuffix"].ToString(), string.Empty);
            }
            if (ht.ContainsKey("loopFlag"))
            {
                // The flag is parsed from the value's string form, with false as the fallback.
                loopFlag = Utility.StringToBoolean(ht["loopFlag"].ToString(), false);
            }
            if (ht.ContainsKey("version"))
            {
                version = Utility.StringToInt32(ht["version"].ToString(), 0);
            }

            return this;
        }
    }
}
