/*
 * Extension methods that write a Vector3 as an x/y/z Hashtable, read one back, and test whether
 * all three parts are zero.
 */
using UnityEngine;
using System;
using System.Collections;

namespace GameCommon
{
    [Serializable]
    public static class Vector3Extend
    {
        public static Hashtable SerializeTable(this Vector3 v3)
        {
            Hashtable data = new Hashtable();
            data["x"] = v3.x;
            data["y"] = v3.y;
            data["z"] = v3.z;
            return data;
        }

        /// <summary>
        /// v3 arrives as a copy, so callers must use the returned vector. All three keys must be
        /// present, because a missing one yields null and ToString then throws.
        /// </summary>
        public static Vector3 DeserializeTable(this Vector3 v3, Hashtable data)
        {
            v3.x = Utility.StringToSingle(data["x"].ToString(), 0f);
            v3.y = Utility.StringToSingle(data["y"].ToString(), 0f);
            v3.z = Utility.StringToSingle(data["z"].ToString(), 0f);
            return v3;
        }

        public static bool IsDefault(this Vector3 v3)
        {
            return v3.x.Equals(0f) && v3.y.Equals(0f) && v3.z.Equals(0f);
        }
    }
}
