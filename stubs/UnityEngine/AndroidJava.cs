// Stand-in for Unity's Android bridge (UnityEngine.AndroidJavaClass / AndroidJavaObject, Unity 4 API): there is no phone here, so this plays "the Android side" only as far as the scripts' calls need.
// Billing always answers unpaid ("2", failed), through the same path a real answer takes: UnityPlayer.UnitySendMessage to the caller's
// object, delivered on a later frame; analytics calls are accepted and logged; there is no APK, so the package has no signature
// (a switched-on signature check fails); a method the Android side does not have throws, as a missing Java method does.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Test hook of the stand-in, not Unity API. Nothing in src/ or host/ sets it: only a test's own call may make billing answer paid.
    /// </summary>
    public static class AndroidSide
    {
        public static bool PurchaseAnswersPaid = false;
    }

    /// <summary>Thrown where Java would throw (here: a method or field the Android side does not have).</summary>
    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }

    public class AndroidJavaObject
    {
        internal const string UnityPlayerClass = "com.unity3d.player.UnityPlayer";
        internal const string ActivityClass = "com.unity3d.player.UnityPlayerActivity";
        internal const string PackageManagerClass = "android.content.pm.PackageManager";
        internal const string PackageInfoClass = "android.content.pm.PackageInfo";

        // The package of the game as installed on the phone this stands in for.
        internal const string PackageName = "com.evlelia.travelisland";
        // android.content.pm.PackageManager.GET_SIGNATURES
        internal const int GET_SIGNATURES = 0x40;

        // Billing answers: 1 paid, 2 failed, 3 cancelled.
        const string ResultPaid = "1";
        const string ResultFailed = "2";

        readonly string m_ClassName;

        internal AndroidJavaObject(string className)
        {
            m_ClassName = className;
        }

        public void Call(string methodName, params object[] args)
        {
            Invoke(methodName, args);
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            return Convert<ReturnType>(Invoke(methodName, args), methodName);
        }

        public FieldType Get<FieldType>(string fieldName)
        {
            return Convert<FieldType>(GetField(fieldName), fieldName);
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            return Convert<FieldType>(GetStaticField(fieldName), fieldName);
        }

        static T Convert<T>(object value, string member)
        {
            if (value == null) return default(T);
            if (!(value is T))
                throw new AndroidJavaException("java.lang.ClassCastException: " + member + " is " + value.GetType().Name + ", not " + typeof(T).Name);
            return (T)value;
        }

        AndroidJavaException NoSuch(string kind, string member)
        {
            return new AndroidJavaException("java.lang.NoSuch" + kind + "Error: " + m_ClassName + "." + member);
        }

        object GetStaticField(string fieldName)
        {
            if (m_ClassName == UnityPlayerClass && fieldName == "currentActivity") return new AndroidJavaObject(ActivityClass);
            if (m_ClassName == PackageManagerClass && fieldName == "GET_SIGNATURES") return GET_SIGNATURES;
            throw NoSuch("Field", fieldName);
        }

        object GetField(string fieldName)
        {
            // No APK here, so the package carries no signature.
            if (m_ClassName == PackageInfoClass && fieldName == "signatures") return new AndroidJavaObject[0];
            throw NoSuch("Field", fieldName);
        }

        object Invoke(string methodName, object[] args)
        {
            if (args == null) args = new object[0];
            if (m_ClassName == PackageManagerClass && methodName == "getPackageInfo")
            {
                if (!PackageName.Equals(Arg(args, 0)))
                    throw new AndroidJavaException("android.content.pm.PackageManager$NameNotFoundException: " + Arg(args, 0));
                return new AndroidJavaObject(PackageInfoClass);
            }
            if (m_ClassName != ActivityClass) throw NoSuch("Method", methodName);

            switch (methodName)
            {
                case "getPackageManager":
                    return new AndroidJavaObject(PackageManagerClass);
                case "getPackageName":
                    return PackageName;

                // The phone: there is none, so there is no IMEI, no SIM operator and no carrier (移动基地) SDK.
                case "getIMEI":
                case "getOperatorId":
                    return string.Empty;
                case "isJIDI":
                    return false;

                // Channel data of the APK's manifest: there is no APK.
                case "getProductId":
                case "getCompanyName":
                case "getQQNumber":
                    return string.Empty;

                // Billing: pay dialog (id, object, method); the answer comes back later through UnitySendMessage.
                case "purchase":
                    {
                        string result = AndroidSide.PurchaseAnswersPaid ? ResultPaid : ResultFailed;
                        Debug.Log("Android: purchase " + Arg(args, 0) + " answers " + (result == ResultPaid ? "paid (test switch)" : "failed: no billing service here"));
                        UnityPlayer.UnitySendMessage(Arg(args, 1), Arg(args, 2), result);
                        return null;
                    }
                // The carrier's exit dialog: there is no carrier SDK to show one, so it answers "not confirmed".
                case "exitGame":
                    Debug.Log("Android: exitGame answers 0: no carrier exit dialog here");
                    UnityPlayer.UnitySendMessage(Arg(args, 0), Arg(args, 1), "0");
                    return null;

                // Analytics (TalkingData) and records: accepted and logged.
                case "onTDEvent":
                case "onTDVirtualChargeRequest":
                case "onTDVirtualChargeSuccess":
                case "onTDItemPurchase":
                case "onTDItemUse":
                case "onTDReward":
                case "onTDMissionBegin":
                case "onTDMissionCompleted":
                case "onTDMissionFailed":
                case "recordPay":
                case "recordLevel":
                    Debug.Log("Android: " + methodName + "(" + string.Join(", ", Array.ConvertAll(args, a => a == null ? "null" : a.ToString())) + ")");
                    return null;
            }
            throw NoSuch("Method", methodName);
        }

        static string Arg(object[] args, int i)
        {
            return i < args.Length && args[i] != null ? args[i].ToString() : null;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    /// <summary>
    /// The Java side's UnityPlayer.UnitySendMessage: an answer is queued and delivered on a later frame, on the main loop,
    /// as GameObject.Find(objectName).SendMessage(methodName, message).
    /// </summary>
    internal static class UnityPlayer
    {
        struct Message
        {
            public string Object;
            public string Method;
            public string Text;
            public int Frame;
        }

        static readonly List<Message> s_Queue = new List<Message>();
        static AndroidMessageLoop s_Loop;

        internal static void UnitySendMessage(string objectName, string methodName, string message)
        {
            if (s_Loop == null)
            {
                // A new world (the loop's object went with the old one): nothing of the old one is still due.
                s_Queue.Clear();
                GameObject go = new GameObject("UnityPlayer (Android side)");
                Object.DontDestroyOnLoad(go);
                s_Loop = go.AddComponent<AndroidMessageLoop>();
            }
            Message m;
            m.Object = objectName;
            m.Method = methodName;
            m.Text = message;
            m.Frame = Time.frameCount;
            s_Queue.Add(m);
        }

        internal static void Deliver()
        {
            int frame = Time.frameCount;
            List<Message> due = s_Queue.FindAll(m => m.Frame < frame);
            s_Queue.RemoveAll(m => m.Frame < frame);
            foreach (Message m in due)
            {
                GameObject go = m.Object != null ? GameObject.Find(m.Object) : null;
                if (go == null)
                {
                    Debug.LogWarning("UnitySendMessage: object " + m.Object + " not found");
                    continue;
                }
                go.SendMessage(m.Method, m.Text);
            }
        }
    }

    internal class AndroidMessageLoop : MonoBehaviour
    {
        void Update()
        {
            UnityPlayer.Deliver();
        }
    }
}
