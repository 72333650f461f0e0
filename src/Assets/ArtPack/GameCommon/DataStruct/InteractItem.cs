/*
 * Models one placed interactive item: its type, model id, display name, transform vectors, input
 * mode, three free-form strings and a list of typed parameter objects. SerializeTable writes each
 * plain field only when it is non-default, but it always writes parameters as an ArrayList of each
 * parameter's own table. Deserialize reads JSON text and rebuilds that list through
 * DeserializeParams, which chooses a class from each entry's paramType. GetParam, AddParam and
 * RemoveParam look up parameters by class. Clone reuses the serialize and deserialize pair to copy
 * the parameters.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace GameCommon
{
    /// <summary>
    /// 互动子物件
    /// </summary>
    [Serializable]
    public class InteractItem : IDataCell, ICloneable
    {
        [Serializable]
        public enum InteractModel
        {
            Touch,
            Tap,
            TouchAndTap,
        };

        /// <summary>
        /// Strings and Vector3 structs are assigned directly. Parameters go through a
        /// serialize-and-rebuild round trip, so the clone gets new parameter objects. Any parameter
        /// whose paramType DeserializeParams does not recognize is not carried over.
        /// </summary>
        public object Clone()
        {
            InteractItem item = new InteractItem();
            item.type = type;
            item.modelId = modelId;
            item.displayName = displayName;
            item.position = position;
            item.rotation = rotation;
            item.scale = scale;
            item.mode = mode;
            item.simpleData = simpleData;
            item.simpleData2 = simpleData2;
            item.simpleData3 = simpleData3;
            item.parameters = DeserializeParams(SerializeParams());
            return item;
        }

        public InteractItemType type;
        public int modelId;
        public string displayName = string.Empty;
        public Vector3 position = new Vector3();
        public Vector3 rotation = new Vector3();
        public Vector3 scale = new Vector3();
        public InteractModel mode;
        public string simpleData = string.Empty;

        public string simpleData2 = string.Empty;

        public string simpleData3 = string.Empty;

        /// <summary>
        /// Through AddParam this list holds at most one parameter that is a given T; entries added
        /// to the list directly skip that check.
        /// </summary>
        public List<InteractItemParam> parameters = new List<InteractItemParam>();

        public override Hashtable SerializeTable()
        {
            Hashtable table = new Hashtable();
            if (type != InteractItemType.None)
            {
                table["type"] = type.ToString();
            }
            if (modelId != 0)
            {
                table["modelId"] = modelId;
            }
            if (displayName != string.Empty)
            {
                table["displayName"] = displayName;
            }
            if (!position.IsDefault())
            {
                table["position"] = position.SerializeTable();
            }
            if (!rotation.IsDefault())
            {
                table["rotation"] = rotation.SerializeTable();
            }
            if (!scale.IsDefault())
            {
                table["scale"] = scale.SerializeTable();
            }
            if (mode != InteractModel.Touch)
            {
                table["mode"] = mode.ToString();
            }
            if (simpleData != string.Empty)
            {
                table["simpleData"] = simpleData;
            }
            if (simpleData2 != string.Empty)
            {
                table["simpleData2"] = simpleData2;
            }
            if (simpleData3 != string.Empty)
            {
                table["simpleData3"] = simpleData3;
            }
            // Written every time, unlike the fields above, so an item with no parameters still
            // gets an empty list.
            table["parameters"] = SerializeParams();
            return table;
        }

        protected override IDataCell Deserialize(string json)
        {
            Hashtable data = MiniJSON_ForGC.JsonDecode(json) as Hashtable;
            if (data.ContainsKey("type"))
            {
                type = Utility.StringToEnum(data["type"].ToString(), InteractItemType.None);
            }
            if (data.ContainsKey("modelId"))
            {
                modelId = Utility.StringToInt32(data["modelId"].ToString(), 0); ;
            }
            if (data.ContainsKey("displayName"))
            {
                displayName = Utility.StringToString(data["displayName"].ToString(), string.Empty); ;
            }
            if (data.ContainsKey("position"))
            {
                position = position.DeserializeTable((Hashtable)data["position"]);
            }
            if (data.ContainsKey("rotation"))
            {
                rotation = rotation.DeserializeTable((Hashtable)data["rotation"]);
            }
            if (data.ContainsKey("scale"))
            {
                scale = scale.DeserializeTable((Hashtable)data["scale"]);
            }
            if (data.ContainsKey("mode"))
            {
                mode = Utility.StringToEnum(data["mode"].ToString(), InteractModel.Touch);
            }
            if (data.ContainsKey("simpleData"))
            {
                simpleData = Utility.StringToString(data["simpleData"].ToString(), string.Empty);
            }
            if (data.ContainsKey("simpleData2"))
            {
                simpleData2 = Utility.StringToString(data["simpleData2"].ToString(), string.Empty);
            }
            if (data.ContainsKey("simpleData3"))
            {
                simpleData3 = Utility.StringToString(data["simpleData3"].ToString(), string.Empty);
            }
            if (data.ContainsKey("parameters"))
            {
                // A value that is not an ArrayList becomes null through as, and DeserializeParams
                // then returns an empty list.
                parameters = DeserializeParams(data["parameters"] as ArrayList);
            }
            return this;
        }

        /// <summary>
        /// Returns the first parameter that is a T, tested with is, so asking for a base type also
        /// matches a subclass. It returns null when nothing matches; for example,
        /// GetParam&lt;IIParam_Move&gt;() on an item holding only a collider param gives null.
        /// </summary>
        public T GetParam<T>() where T : InteractItemParam
        {
            foreach (var item in parameters)
            {
                if (item is T)
                {
                    return item as T;
                }
            }
            return null;
        }

        /// <summary>
        /// Adds a new T with default fields only when no parameter is already a T; on a duplicate
        /// it returns false and changes nothing.
        /// </summary>
        public bool AddParam<T>() where T : InteractItemParam, new()
        {
            if (GetParam<T>() != null)
            {
                return false;
            }
            parameters.Add(new T());
            return true;
        }

        /// <summary>
        /// Removes the first parameter that GetParam finds for T and reports whether one was there.
        /// </summary>
        public bool RemoveParam<T>() where T : InteractItemParam
        {
            T param = GetParam<T>();
            if (param == null)
            {
                return false;
            }
            parameters.Remove(param);
            return true;
        }

        private ArrayList SerializeParams()
        {
            ArrayList list = new ArrayList();
            foreach (var item in parameters)
            {
                list.Add(item.SerializeTable());
            }
            return list;
        }

        /// <summary>
        /// Each table is read twice: first into a plain InteractItemParam just to learn its
        /// paramType, then into a new instance of the matching class. For example, a table with
        /// paramType "IIParam_Move" yields a new IIParam_Move filled by its own DeserializeTable.
        /// Tables whose paramType matches none of the three class names are dropped, and a null
        /// list gives an empty result.
        /// </summary>
        private List<InteractItemParam> DeserializeParams(ArrayList list)
        {
            List<InteractItemParam> params_ = new List<InteractItemParam>();
            if (list != null)
            {
                // Each element must be a Hashtable; otherwise the foreach cast throws
                // InvalidCastException.
                foreach (Hashtable item in list)
                {
                    InteractItemParam temp = new InteractItemParam().DeserializeTable(item);
                    if (temp.paramType == typeof(IIParam_Collider).Name)
                    {
                        params_.Add(new IIParam_Collider().DeserializeTable(item));
                    }
                    else if (temp.paramType == typeof(IIParam_Move).Name)
                    {
                        params_.Add(new IIParam_Move().DeserializeTable(item));
                    }
                    else if (temp.paramType == typeof(IIParam_Camera).Name)
                    {
                        params_.Add(new IIParam_Camera().DeserializeTable(item));
                    }
                }
            }
            return params_;
        }
    }
}
