/*
 * Holds one item entry with a name, a message, a pay type, a pay amount and a ProType value, and
 * converts it to and from a Hashtable or JSON text. Every field is always written. On reading, a
 * missing key keeps the field's initial value, such as PayType 1.
 */
using UnityEngine;
using System;
using System.Collections;

namespace GameCommon
{
    [Serializable]
    public class ItemsData : IDataCell
	{

        public int PayNum;

        public ProType Protype = ProType.RadomPro;

        public string Name = string.Empty;
        public string Message = string.Empty;

        /// <summary>
        /// Starts at 1, while the fallback passed to StringToInt32 when reading a present PayType
        /// key is 0.
        /// </summary>
        public int PayType = 1;

        public override Hashtable SerializeTable()
        {
          Hashtable table = new Hashtable();
          // Protype is stored as the enum value itself, not its name; on reading it is converted
          // back through its string form.
          table["Protype"]=Protype;
          table["Name"] = Name;
          table["Message"] = Message;
          table["PayType"] = PayType;
          table["PayNum"] = PayNum;
          return table;
        }


        protected override IDataCell Deserialize(string json)
        {
            Hashtable data = MiniJSON_ForGC.JsonDecode(json) as Hashtable;
            if (data.ContainsKey("Protype"))
            {
                Protype = Utility.StringToEnum(data["Protype"].ToString(), default(ProType));
            }
            if (data.ContainsKey("Name"))
            {
                Name = Utility.StringToString(data["Name"].ToString(), string.Empty);
            }
            if (data.ContainsKey("Message"))
            {
                Message = Utility.StringToString(data["Message"].ToString(), string.Empty);
            }
            if (data.ContainsKey("PayType"))
            {
                PayType = Utility.StringToInt32(data["PayType"].ToString(), 0);
            }
            if (data.ContainsKey("PayNum"))
            {
                PayNum = Utility.StringToInt32(data["PayNum"].ToString(), 0);
            }
            return this;
		}
	}
}
