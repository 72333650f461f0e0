/*
 * Holds the camera settings for an interactive item as one kind of InteractItemParam, and converts
 * them to and from a Hashtable or JSON text. SerializeTable starts from the base table, which
 * carries paramType, and adds each field only when it differs from its initial value. Both
 * DeserializeTable and the JSON-based Deserialize read only the keys that are present, so an
 * absent key leaves that field at its initial value. For example, a camera param with duration 2
 * and every other field untouched writes only paramType and duration, and reading that table into
 * a new instance restores the same state.
 */
using UnityEngine;
using System;
using System.Collections;

namespace GameCommon
{
    [Serializable]
    public class IIParam_Camera : InteractItemParam
    {
        /// <summary>
        /// Written by member name through ToString and read back by name, so renaming a member
        /// changes the string stored for it.
        /// </summary>
        [Serializable]
        public enum CameraMode
        {
            ZoomIn,
            ZoomOut,
            ChangePostion,
            ChangeAngle,
            PathMove,
            AlwaysFollow,
        };

        /// <summary>
        /// Stored the same way as CameraMode, by member name, with Linear as the value that is left
        /// out of the table.
        /// </summary>
        [Serializable]
        public enum TweenMethod
        {
            Linear,
            Square,
            Random,
            EaseIn,
            EaseOut,
            EaseInEaseOut,
            EaseInStrong,
            EaseOutStrong,
            EaseInEaseOutStrong,
            BackInEaseOut,
            EaseInBackOut,
            BackInBackOut,
            Triangle,
            Parabolic,
            Bell,
            Sine,
        };

        public CameraMode cameraMode;
        public float delay;
        public float duration;
        public float fadeTime;
        public float revertTime;
        public Vector3 targetPos = new Vector3();
        public Vector3 targetRot = new Vector3();
        public float zoomDis;

        public TweenMethod method;

        /// <summary>
        /// True only when every field still holds the value that SerializeTable leaves out, so a
        /// true result means the table would carry nothing beyond paramType.
        /// </summary>
        public override bool IsDefault
        {
            get
            {
                bool flag = (cameraMode == CameraMode.ZoomIn) && (delay == 0f) && (duration == 0f) && (fadeTime == 0f) && (revertTime == 0f);
                flag = flag && (targetPos.IsDefault()) && (targetRot.IsDefault()) && (zoomDis == 0) && (method == TweenMethod.Linear);
                return flag;
            }
        }

        /// <summary>
        /// The base call comes first so that paramType is in the table;
        /// InteractItem.DeserializeParams reads that key to choose which subclass to build.
        /// </summary>
        public override Hashtable SerializeTable()
        {
            Hashtable table = base.SerializeTable();
            if (cameraMode != CameraMode.ZoomIn)
            {
                // Enums are stored by member name, so renaming a member changes the string written
                // for it.
                table["cameraMode"] = cameraMode.ToString();
            }
            if (delay != 0f)
            {
                table["delay"] = delay;
            }
            if (duration != 0f)
            {
                table["duration"] = duration;
            }
            if (fadeTime != 0f)
            {
                table["fadeTime"] = fadeTime;
            }
            if (revertTime != 0f)
            {
                table["revertTime"] = revertTime;
            }
            // Vectors are written as nested x/y/z tables from Vector3Extend, and skipped when all
            // three parts are zero.
            if (!(targetPos.x == 0f && targetPos.y == 0f && targetPos.z == 0f))
            {
                table["targetPos"] = targetPos.SerializeTable();
            }
            if (!(targetRot.x == 0f && targetRot.y == 0f && targetRot.z == 0f))
            {
                table["targetRot"] = targetRot.SerializeTable();
            }
            if (zoomDis != 0f)
            {
                table["zoomDis"] = zoomDis;
            }
            if (method != TweenMethod.Linear)
            {
                table["method"] = method.ToString();
            }
            return table;
        }

        /// <summary>
        /// InteractItem uses this method when it rebuilds its parameter list from tables; it fills
        /// the fields in place and returns this so the caller can add the result directly.
        /// </summary>
        public override InteractItemParam DeserializeTable(Hashtable data)
        {
            base.DeserializeTable(data);
            if (data.ContainsKey("cameraMode"))
            {
                // The name written by ToString is parsed back, with ZoomIn passed as the fallback.
                cameraMode = Utility.StringToEnum(data["cameraMode"].ToString(), CameraMode.ZoomIn);
            }
            if (data.ContainsKey("delay"))
            {
                delay = Utility.StringToSingle(data["delay"].ToString(), 0f);
            }
            if (data.ContainsKey("duration"))
            {
                duration = Utility.StringToSingle(data["duration"].ToString(), 0f);
            }
            if (data.ContainsKey("fadeTime"))
            {
                fadeTime = Utility.StringToSingle(data["fadeTime"].ToString(), 0f);
            }
            if (data.ContainsKey("revertTime"))
            {
                revertTime = Utility.StringToSingle(data["revertTime"].ToString(), 0f);
            }
            if (data.ContainsKey("targetPos"))
            {
                // Vector3 is a struct, so the extension returns an updated copy that has to be
                // assigned back here.
                targetPos = targetPos.DeserializeTable((Hashtable)data["targetPos"]);
            }
            if (data.ContainsKey("targetRot"))
            {
                targetRot = targetRot.DeserializeTable((Hashtable)data["targetRot"]);
            }
            if (data.ContainsKey("zoomDis"))
            {
                zoomDis = Utility.StringToSingle(data["zoomDis"].ToString(), 0f);
            }
            if (data.ContainsKey("method"))
            {
                method = Utility.StringToEnum(data["method"].ToString(), TweenMethod.Linear);
            }
            return this;
        }


        /// <summary>
        /// Parses the JSON text with MiniJSON_ForGC and applies the same keys and fallbacks as
        /// DeserializeTable. Unlike that method, it reads no paramType, so paramType keeps the
        /// value set by the constructor.
        /// </summary>
        protected override IDataCell Deserialize(string json)
        {
            Hashtable data = MiniJSON_ForGC.JsonDecode(json) as Hashtable;
            if (data.ContainsKey("cameraMode"))
            {
                cameraMode = Utility.StringToEnum(data["cameraMode"].ToString(), CameraMode.ZoomIn);
            }
            if (data.ContainsKey("delay"))
            {
                delay = Utility.StringToSingle(data["delay"].ToString(), 0f);
            }
            if (data.ContainsKey("duration"))
            {
                duration = Utility.StringToSingle(data["duration"].ToString(), 0f);
            }
            if (data.ContainsKey("fadeTime"))
            {
                fadeTime = Utility.StringToSingle(data["fadeTime"].ToString(), 0f);
            }
            if (data.ContainsKey("revertTime"))
            {
                revertTime = Utility.StringToSingle(data["revertTime"].ToString(), 0f);
            }
            if (data.ContainsKey("targetPos"))
            {
                targetPos = targetPos.DeserializeTable((Hashtable)data["targetPos"]);
            }
            if (data.ContainsKey("targetRot"))
            {
                targetRot = targetRot.DeserializeTable((Hashtable)data["targetRot"]);
            }
            if (data.ContainsKey("zoomDis"))
            {
                zoomDis = Utility.StringToSingle(data["zoomDis"].ToString(), 0f);
            }
            if (data.ContainsKey("method"))
            {
                method = Utility.StringToEnum(data["method"].ToString(), TweenMethod.Linear);
            }
            return this;
        }
    }
}
