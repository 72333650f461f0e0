/*
 * Holds one filtered word per table row. SerializeTable and Deserialize both use the single key
 * Filtersfont, and a row without that key keeps an empty string. Deserialize fills this instance
 * and returns it.
 */
using System;
using System.Collections;

namespace GameCommon
{
    /// <summary>
    /// 脏词表（取名时检测）
    /// </summary>
    [Serializable]
    public class FiltersFontData : IDataCell
    {
        /// <summary>
        /// 脏词
        /// </summary>
        public string Filtersfont = string.Empty;

        public override Hashtable SerializeTable()
        {
            Hashtable ht = new Hashtable();

            ht["Filtersfont"] = Filtersfont;

            return ht;
        }

        protected override IDataCell Deserialize(string json)
        {
            Hashtable ht = MiniJSON_ForGC.JsonDecode(json) as Hashtable;

            if (ht.ContainsKey("Filtersfont"))
            {
                Filtersfont = Utility.StringToString(ht["Filtersfont"].ToString(), string.Empty);
            }

            return this;
        }
    }
}
