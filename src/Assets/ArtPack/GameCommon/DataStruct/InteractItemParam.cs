/*
 * Base class for the typed item parameters; the only state they share is paramType, the runtime
 * class name taken in the constructor. SerializeTable writes that name into every parameter table,
 * and InteractItem reads it back to choose which class to build.
 */
using UnityEngine;
using System;
using System.Collections;

namespace GameCommon
{
    [Serializable]
    public class InteractItemParam : IDataCell
    {
        public string paramType;

        public InteractItemParam()
        {
            // GetType gives the actual subclass, so new IIParam_Camera() gets the name
            // "IIParam_Camera".
            paramType = GetType().Name;
        }

        public override Hashtable SerializeTable()
        {
            Hashtable table = new Hashtable();
            table["paramType"] = paramType;
            return table;
        }


        protected override IDataCell Deserialize(string json)
        {
            Hashtable data = MiniJSON_ForGC.JsonDecode(json) as Hashtable;
            if (data.ContainsKey("paramType"))
            {
                paramType = Utility.StringToString(data["paramType"].ToString(), string.Empty);
            }
            return this;
        }

        public virtual InteractItemParam DeserializeTable(Hashtable data)
        {
            if (data.ContainsKey("paramType"))
            {
                paramType = Utility.StringToString(data["paramType"].ToString(), string.Empty);
            }
            return this;
        }
    }
}
