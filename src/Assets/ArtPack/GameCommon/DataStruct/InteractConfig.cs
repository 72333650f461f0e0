/*
 * Pairs an interactive item type with a name and a list of resource strings, and converts them to
 * and from a Hashtable or JSON text. Unlike the item classes, SerializeTable always writes all
 * three keys, with type stored by member name. On reading, a missing key leaves the field as it
 * was initialized, and each resList entry is turned back into a string and appended.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


namespace GameCommon
{
    [Serializable]
    public class InteractConfig : IDataCell
    {
        public InteractItemType type;
        public string name = string.Empty;
        public List<string> resList = new List<string>();

        public override Hashtable SerializeTable()
        {
            Hashtable table = new Hashtable();
            table["type"] = type.ToString();
            table["name"] = name;
            table["resList"] = new System.Collections.ArrayList(resList);
            return table;
        }

        protected override IDataCell Deserialize(string json)
        {
            Hashtable data = MiniJSON_ForGC.JsonDecode(json) as Hashtable;
            if (data.ContainsKey("type"))
            {
                type = Utility.StringToEnum(data["type"].ToString(), InteractItemType.None);
            }
            if (data.ContainsKey("name"))
            {
                name = Utility.StringToString(data["name"].ToString(), string.Empty);
            }
            if (data.ContainsKey("resList"))
            {
                ArrayList list = data["resList"] as ArrayList;
                foreach (object item in list)
                {
                    resList.Add(Utility.StringToString(item.ToString(), string.Empty));
                }
            }
            return this;
		}
	}
}
