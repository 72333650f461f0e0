/*
 * Sound table row linking a SoundID and a role number to a resource path, written to a Hashtable
 * and read back from JSON. SoundID is stored by enum name, and RoleID stays -1 unless the data
 * supplies a value.
 */
using System;
using System.Collections;

namespace GameCommon
{
    /// <summary>
    /// 声音配置表
    /// </summary>
    [Serializable]
    public class SoundData : IDataCell
    {
        /// <summary>
        /// 声音ID
        /// </summary>
        public SoundID SoundID;

        /// <summary>
        /// 包含的角色ID
        /// </summary>
        public int RoleID = -1;

        /// <summary>
        /// 声音资源路径
        /// </summary>
        public string ResName = string.Empty;

        public override Hashtable SerializeTable()
        {
            Hashtable ht = new Hashtable();

            //角色ID
            ht["RoleID"] = RoleID;
            //声音ID
            ht["SoundID"] = SoundID.ToString();
            //声音名字
            ht["ResName"] = ResName;

            return ht;
        }

        protected override IDataCell Deserialize(string json)
        {
            Hashtable ht = MiniJSON_ForGC.JsonDecode(json) as Hashtable;

            //角色ID
            if (ht.ContainsKey("RoleID"))
            {
                // A present but empty RoleID becomes 0, not the -1 initial value.
                RoleID = Utility.StringToInt32(ht["RoleID"].ToString(), 0);
            }
            //声音ID
            if (ht.ContainsKey("SoundID"))
            {
                // Matching ignores case; an empty value gives SoundID.None, while a non-empty name
                // that matches no value makes Enum.Parse throw.
                SoundID = Utility.StringToEnum<SoundID>(ht["SoundID"].ToString(), SoundID.None);
            }
            //声音名字
            if (ht.ContainsKey("ResName"))
            {
                ResName = Utility.StringToString(ht["ResName"].ToString(), string.Empty);
            }

            return this;
        }
    }
}
