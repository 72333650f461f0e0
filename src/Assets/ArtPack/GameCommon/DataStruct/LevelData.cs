/*
 * Describes one level: its id, its group, lists of scene ids and file names, and a weather
 * setting, with conversion to and from a Hashtable or JSON text. SerializeTable writes all five
 * keys and copies each list into an ArrayList. Deserialize reads only the keys that are present
 * and converts each list element through its string form. For example, a stored sceneList holding
 * 3 and 7 is appended as the ints 3 and 7.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace GameCommon
{
    [Serializable]
    public class LevelData : IDataCell
    {

        /// <summary>
        /// The members are numbered explicitly from 1, and these numbers are the values they hold
        /// when stored.
        /// </summary>
        public enum WeatherType
        {
            Day = 1,
            Night = 2,
            Rainy = 3,
            Snow = 4,
            FallingLeaves = 5,
            SandStorm = 6,
        }

        public int id;

        public int group;

        public List<int> sceneList = new List<int>();

        public List<string> fileList = new List<string>();

        public WeatherType weatherType = WeatherType.Day;


        public override Hashtable SerializeTable()
        {
            Hashtable table = new Hashtable();
            table["id"] = id;
            table["group"] = group;
            table["sceneList"] = new System.Collections.ArrayList(sceneList);
            table["fileList"] = new System.Collections.ArrayList(fileList);
            // Stored as the enum value rather than its name, unlike the item classes; on reading
            // it goes through the value's string form.
            table["weatherType"] = weatherType;
            return table;
        }

        protected override IDataCell Deserialize(string json)
        {
            Hashtable data = MiniJSON_ForGC.JsonDecode(json) as Hashtable;
            if (data.ContainsKey("id"))
            {
                id = Utility.StringToInt32(data["id"].ToString(), 0);
            }
            if (data.ContainsKey("group"))
            {
                group = Utility.StringToInt32(data["group"].ToString(), 0);
            }
            if (data.ContainsKey("sceneList"))
            {
                ArrayList list = data["sceneList"] as ArrayList;
                foreach (object item in list)
                {
                    sceneList.Add(Utility.StringToInt32(item.ToString(), 0));
                }
            }
            if (data.ContainsKey("fileList"))
            {
                ArrayList list = data["fileList"] as ArrayList;
                foreach (object item in list)
                {
                    fileList.Add(Utility.StringToString(item.ToString(), string.Empty));
                }
            }
            if (data.ContainsKey("weatherType"))
            {
                weatherType = Utility.StringToEnum(data["weatherType"].ToString(), default(WeatherType));
            }
            return this;
        }
    }
}
