// Stand-in for ShareSDK (cn.sharesdk.unity3d, ShareSDK Unity plugin): no network here, so every share answers Fail through the result callback.
using System.Collections;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
    public enum PlatformType
    {
        WeChatTimeline = 23,
    }

    // State a share reports to its callback.
    public enum ResponseState
    {
        Begin = 0,
        Success = 1,
        Fail = 2,
        Cancel = 3,
    }

    // The share result callback: state, platform, what was shared, the error (on Fail), whether this is the last report.
    public delegate void ShareResultEvent(ResponseState state, PlatformType type, Hashtable shareInfo, Hashtable error, bool end);

    public static class ShareSDK
    {
        // Starts the SDK with the app key.
        public static void open(string appKey)
        {
            Debug.Log("ShareSDK: open " + appKey);
        }

        // Keys of one platform (app id, secret, ...).
        public static void setPlatformConfig(PlatformType type, Hashtable configInfo)
        {
            Debug.Log("ShareSDK: config " + type);
        }

        // Shares content ("content", "image", "title", "url", "type", ...) on a platform. There is no network,
        // so the platform cannot be reached: resultHandler gets Fail with the error.
        public static void shareContent(PlatformType type, Hashtable content, ShareResultEvent resultHandler)
        {
            Debug.Log("ShareSDK: share on " + type + " failed: network unreachable");
            if (resultHandler == null)
            {
                return;
            }
            Hashtable error = new Hashtable();
            error["error_code"] = -1;
            error["error_msg"] = "network unreachable";
            resultHandler(ResponseState.Fail, type, content, error, true);
        }
    }
}
