/*
 * Holds one row of the role table, an ID with a name and a model prefab name, and converts it to
 * and from a flat Hashtable keyed by field name. Deserialize overwrites only the fields whose keys
 * are present, otherwise keeping the empty-string initializers, and returns the same instance.
 */
using System;
using System.Collections;

namespace GameCommon
{
    /// <summary>
    /// 角色表（角色与服装，ID 即表中序号：1-4 为角色，5 之后为服装）
    /// </summary>
    [Serializable]
    public class RoleData : IDataCell
    {
        /// <summary>
        /// 角色ID
        /// </summary>
        public int ID;

        /// <summary>
        /// 角色名字
        /// </summary>
        public string Name = string.Empty;

        /// <summary>
        /// 模型预制名
        /// </summary>
        public string Model = string.Empty;

        public override Hashtable SerializeTable()
        {
            Hashtable ht = new Hashtable();

            ht["ID"] = ID;
            ht["Name"] = Name;
            ht["Model"] = Model;

            return ht;
        }

        protected override IDataCell Deserialize(string json)
        {
            Hashtable ht = MiniJSON_ForGC.JsonDecode(json) as Hashtable;

            if (ht.ContainsKey("ID"))
            {
                // ID is converted to text before parsing, so numeric and string JSON values both
                // go through one call, with 0 as the default.
                ID = Utility.StringToInt32(ht["ID"].ToString(), 0);
            }
            if (ht.ContainsKey("Name"))
            {
                Name = Utility.StringToString(ht["Name"].ToString(), string.Empty);
            }
            if (ht.ContainsKey("Model"))
            {
                Model = Utility.StringToString(ht["Model"].ToString(), string.Empty);
            }

            return this;
        }
    }
}
