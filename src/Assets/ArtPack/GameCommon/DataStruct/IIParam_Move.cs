/*
 * Describes a movement for an interactive item, as one kind of InteractItemParam: a mode, an
 * ordered list of waypoints, a costTime value and a whiteCatKey string. SerializeTable leaves out
 * mode, costTime and whiteCatKey when they are unchanged, but it always writes points as an
 * ArrayList of x/y/z tables. The two readers take either a table or JSON text, and add each stored
 * point to points in list order.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace GameCommon
{
    [Serializable]
    public class IIParam_Move : InteractItemParam
    {
        [Serializable]
        public enum MoveModel
        {
            Once,
            Loop,
            Pingpong,
            WhiteCat,
        }

        public MoveModel moveMode;
        public List<Vector3> points = new List<Vector3>();
        public float costTime;

        public string whiteCatKey = string.Empty;

        /// <summary>
        /// Default means mode Once, zero costTime, no points and an empty key; even in that state
        /// the table still carries a points key.
        /// </summary>
        public override bool IsDefault
        {
            get
            {
                return (moveMode == MoveModel.Once) && (costTime == 0f) && (points.Count == 0) && (whiteCatKey == string.Empty);
            }
        }

        public override Hashtable SerializeTable()
        {
            Hashtable table = base.SerializeTable();
            if (moveMode != MoveModel.Once)
            {
                table["moveMode"] = moveMode.ToString();
            }
            if (costTime != 0f)
            {
                table["costTime"] = costTime;
            }
            if (whiteCatKey != string.Empty)
            {
                table["whiteCatKey"] = whiteCatKey;
            }
            // Each point becomes its own x/y/z Hashtable, added in list order so the waypoint
            // order is kept. An empty points list gives an empty ArrayList rather than a missing
            // key.
            List<Hashtable> pointsList = new List<Hashtable>();
            foreach (Vector3 point in points)
            {
                pointsList.Add(point.SerializeTable());
            }
            table["points"] = new System.Collections.ArrayList(pointsList);
            return table;
        }

        public override InteractItemParam DeserializeTable(Hashtable data)
        {
            base.DeserializeTable(data);
            if (data.ContainsKey("moveMode"))
            {
                moveMode = Utility.StringToEnum(data["moveMode"].ToString(), MoveModel.Once);
            }
            if (data.ContainsKey("costTime"))
            {
                costTime = Utility.StringToSingle(data["costTime"].ToString(), 0f);
            }
            if (data.ContainsKey("whiteCatKey"))
            {
                whiteCatKey = Utility.StringToString(data["whiteCatKey"].ToString(), string.Empty);
            }
            if (data.ContainsKey("points"))
            {
                // The value must be an ArrayList whose elements are Hashtables; each element is
                // cast and turned into a Vector3 that starts from a zero vector.
                ArrayList pointsList = data["points"] as ArrayList;
                foreach (object item in pointsList)
                {
                    Vector3 v3 = new Vector3().DeserializeTable((Hashtable)item);
                    points.Add(v3);
                }
            }
            return this;
        }


        /// <summary>
        /// Reads the same keys as DeserializeTable, taken from JSON text; paramType is not read
        /// here.
        /// </summary>
        protected override IDataCell Deserialize(string json)
        {
            Hashtable data = MiniJSON_ForGC.JsonDecode(json) as Hashtable;
            if (data.ContainsKey("moveMode"))
            {
                moveMode = Utility.StringToEnum(data["moveMode"].ToString(), MoveModel.Once);
            }
            if (data.ContainsKey("costTime"))
            {
                costTime = Utility.StringToSingle(data["costTime"].ToString(), 0f);
            }
            if (data.ContainsKey("whiteCatKey"))
            {
                whiteCatKey = Utility.StringToString(data["whiteCatKey"].ToString(), string.Empty);
            }
            if (data.ContainsKey("points"))
            {
                ArrayList pointsList = data["points"] as ArrayList;
                foreach (object item in pointsList)
                {
                    Vector3 v3 = new Vector3().DeserializeTable((Hashtable)item);
                    points.Add(v3);
                }
            }
            return this;
        }
    }
}
