/*
 * Describes the collider an interactive item should get, as one kind of InteractItemParam, and
 * converts it to and from a Hashtable or JSON text. Fields that equal their initial values are
 * left out of SerializeTable and left untouched by both readers. For example, a Box collider with
 * size (1,1,1) and nothing else set writes only paramType, colliderType "Box" and a nested size
 * table.
 */
using UnityEngine;
using System;
using System.Collections;

namespace GameCommon
{
    [Serializable]
    public class IIParam_Collider : InteractItemParam
    {
        [Serializable]
        public enum ColliderType
        {
            Default,
            Box,
            Sphere,
            Mesh,
        };

        public ColliderType colliderType;
        public bool customSize;
        public Vector3 center = new Vector3();
        public Vector3 size = new Vector3();
        public float radius;

        /// <summary>
        /// Mirrors the omission checks in SerializeTable: it is true exactly when the table would
        /// hold only paramType.
        /// </summary>
        public override bool IsDefault
        {
            get
            {
                bool flag = (colliderType == ColliderType.Default) && (customSize == false);
                flag = flag && (center.IsDefault()) && (size.IsDefault()) && (radius == 0f);
                return flag;
            }
        }

        public override Hashtable SerializeTable()
        {
            Hashtable table = base.SerializeTable();
            if (colliderType != ColliderType.Default)
            {
                table["colliderType"] = colliderType.ToString();
            }
            // The bool is written only when it is true; on reading, its string form goes through
            // StringToBoolean with false as the fallback.
            if (customSize)
            {
                table["customSize"] = customSize;
            }
            if (!(center.x == 0f && center.y == 0f && center.z == 0f))
            {
                table["center"] = center.SerializeTable();
            }
            if (!(size.x == 0f && size.y == 0f && size.z == 0f))
            {
                table["size"] = size.SerializeTable();
            }
            if (radius != 0f)
            {
                table["radius"] = radius;
            }
            return table;
        }

        /// <summary>
        /// The base call reads paramType first; every key after it is optional.
        /// </summary>
        public override InteractItemParam DeserializeTable(Hashtable data)
        {
            base.DeserializeTable(data);
            if (data.ContainsKey("colliderType"))
            {
                colliderType = Utility.StringToEnum(data["colliderType"].ToString(), ColliderType.Default);
            }
            if (data.ContainsKey("customSize"))
            {
                customSize = Utility.StringToBoolean(data["customSize"].ToString(), false);
            }
            if (data.ContainsKey("center"))
            {
                // Each nested vector table must hold x, y and z, because
                // Vector3Extend.DeserializeTable reads all three.
                center = center.DeserializeTable((Hashtable)data["center"]);
            }
            if (data.ContainsKey("size"))
            {
                size = size.DeserializeTable((Hashtable)data["size"]);
            }
            if (data.ContainsKey("radius"))
            {
                radius = Utility.StringToSingle(data["radius"].ToString(), 0f);
            }
            return this;
        }

        /// <summary>
        /// JSON counterpart of DeserializeTable with the same keys and fallbacks, except that
        /// paramType is not read.
        /// </summary>
        protected override IDataCell Deserialize(string json)
        {
            Hashtable data = MiniJSON_ForGC.JsonDecode(json) as Hashtable;
            if (data.ContainsKey("colliderType"))
            {
                colliderType = Utility.StringToEnum(data["colliderType"].ToString(), ColliderType.Default);
            }
            if (data.ContainsKey("customSize"))
            {
                customSize = Utility.StringToBoolean(data["customSize"].ToString(), false);
            }
            if (data.ContainsKey("center"))
            {
                center = center.DeserializeTable((Hashtable)data["center"]);
            }
            if (data.ContainsKey("size"))
            {
                size = size.DeserializeTable((Hashtable)data["size"]);
            }
            if (data.ContainsKey("radius"))
            {
                radius = Utility.StringToSingle(data["radius"].ToString(), 0f);
            }
            return this;
        }
    }
}
