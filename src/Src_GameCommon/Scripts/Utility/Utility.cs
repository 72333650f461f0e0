/*
 * String-to-value helpers that the table classes use when reading decoded JSON. Each returns the
 * supplied default for a null or empty string and otherwise calls the matching Convert method or
 * Enum.Parse. A malformed non-empty string therefore raises that method's exception instead of
 * falling back to the default.
 */
using System;

namespace GameCommon
{
    public static class Utility
    {
        public static Int32 StringToInt32(String val, Int32 defaultVal = 0)
        {
            if (String.IsNullOrEmpty(val))
            {
                return defaultVal;
            }

            // "12" gives 12, while " " or "1.5" throws FormatException.
            return Convert.ToInt32(val);
        }

        public static UInt32 StringToUInt32(String val, UInt32 defaultVal = 0)
        {
            if (String.IsNullOrEmpty(val))
            {
                return defaultVal;
            }

            return Convert.ToUInt32(val);
        }

        public static Single StringToSingle(String val, Single defaultVal = 0)
        {
            if (String.IsNullOrEmpty(val))
            {
                return defaultVal;
            }

            // Parsed with the current culture, so whether "1.5" reads as one and a half depends on
            // that culture's decimal separator.
            return Convert.ToSingle(val);
        }

        public static String StringToString(String val, String defaultVal = "")
        {
            if (String.IsNullOrEmpty(val))
            {
                return defaultVal;
            }

            return Convert.ToString(val);
        }

        public static Boolean StringToBoolean(String val, Boolean defaultVal = false)
        {
            if (String.IsNullOrEmpty(val))
            {
                return defaultVal;
            }

            // Accepts "true" or "false" in any case; "1" throws FormatException.
            return Convert.ToBoolean(val);
        }

        public static T StringToEnum<T>(String val, T defaultVal = default(T))
        {
            if (String.IsNullOrEmpty(val))
            {
                return defaultVal;
            }

            // Case is ignored, so "boss" parses to Boss; numeric text also parses, even when the
            // number has no named value.
            return (T)Enum.Parse(typeof(T), val, true);
        }

        /// <summary>
        /// Dispatches on T to one of the five converters above; any other T, including enum types,
        /// throws NotSupportedException.
        /// </summary>
        public static T StringToGeneral<T>(String val, T defaultVal = default(T))
        {
            Object objDefault = defaultVal;
            Object result = null;

            Type t = typeof(T);
            if (t == typeof(Int32))
            {
                objDefault = defaultVal;
                result = StringToInt32(val, (Int32)objDefault);
            }
            else if (t == typeof(UInt32))
            {
                objDefault = defaultVal;
                result = StringToUInt32(val, (UInt32)objDefault);
            }
            else if (t == typeof(Single))
            {
                objDefault = defaultVal;
                result = StringToSingle(val, (Single)objDefault);
            }
            else if (t == typeof(Boolean))
            {
                objDefault = defaultVal;
                result = StringToBoolean(val, (Boolean)objDefault);
            }
            else if (t == typeof(String))
            {
                objDefault = defaultVal;
                result = StringToString(val, (String)objDefault);
            }
            else
            {
                throw new NotSupportedException(String.Format("Not Support Type: {0} Convert!", t.Name));
            }

            // result already holds a boxed value of type T, so this cast succeeds for every
            // supported type.
            return (T)result;
        }

    }
}
