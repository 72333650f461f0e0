/*
 * Scene table row that writes its fields to a Hashtable and reads them back from JSON, leaving any
 * field whose key is absent at its initial value. The scene type is stored by enum name, not by
 * number.
 */
using System;
using System.Collections;

namespace GameCommon
{
    /// <summary>
    /// 场景表
    /// </summary>
    [Serializable]
    public class SceneData : IDataCell
    {
        /// <summary>
        /// Flag values can be combined; All is 255, which sets the six defined bits plus two bits
        /// with no named value.
        /// </summary>
        [Flags]
        public enum SceneType
        {
            Normal = 1 << 0,
            Travel = 1 << 1,
            Reward = 1 << 2,
            Boss = 1 << 3,
            Background = 1 << 4,
            Map = 1 << 5,

            All = 255,
        }

        public int id = 0;
        public string name = string.Empty;
        public string resName = string.Empty;
        public int group = 0;
        public SceneType type = SceneType.Normal;

        public override Hashtable SerializeTable()
        {
            Hashtable ht = new Hashtable();

            ht["id"] = id;
            ht["name"] = name;
            ht["resName"] = resName;
            ht["group"] = group;
            // A combined value gives a comma-separated list of names, such as "Normal, Boss",
            // which Enum.Parse in StringToEnum accepts when reading it back.
            ht["type"] = type.ToString();

            return ht;
        }

        protected override IDataCell Deserialize(string json)
        {
            Hashtable ht = MiniJSON_ForGC.JsonDecode(json) as Hashtable;

            //id
            if (ht.ContainsKey("id"))
            {
                id = Utility.StringToInt32(ht["id"].ToString(), 0);
            }
            //name
            if (ht.ContainsKey("name"))
            {
                name = Utility.StringToString(ht["name"].ToString(), string.Empty);
            }
            //resName
            if (ht.ContainsKey("resName"))
            {
                resName = Utility.StringToString(ht["resName"].ToString(), string.Empty);
            }
            if (ht.ContainsKey("group"))
            {
                group = Utility.StringToInt32(ht["group"].ToString(), 0);
            }
            if (ht.ContainsKey("type"))
            {
                // Matching ignores case; an empty value gives default(SceneType), which is 0 and
                // matches none of the named flags.
                type = Utility.StringToEnum<SceneType>(ht["type"].ToString(), default(SceneType));
            }

            return this;
        }
    }
}
