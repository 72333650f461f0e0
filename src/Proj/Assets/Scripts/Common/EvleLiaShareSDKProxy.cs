/*
 * Wraps ShareSDK sharing of text and local images behind one persistent singleton. Share
 * initialises the SDK and the WeChat Timeline configuration on first use. It then forwards every
 * response state except Begin to the caller's callback, as the state's number written as text.
 */
using UnityEngine;
using System;
using System.Collections;
using cn.sharesdk.unity3d;

/// <summary>
/// ShareSDK 分享代理：分享文字、截图，结果以字符串回调（"1" 成功 "2" 失败 "3" 取消）
/// </summary>
public class EvleLiaShareSDKProxy : MonoBehaviour
{
    private EvleLiaShareSDKProxy(){}

    static EvleLiaShareSDKProxy mInstance = null;

    private bool mInited = false;

    void Awake()
    {
        // A second copy, for example from reloading a scene that contains one, destroys its whole
        // GameObject so only the first survives.
        if (mInstance != null && mInstance != this)
        {
            GameObject.Destroy(this.gameObject);
        }
        else
        {
            mInstance = this;
            GameObject.DontDestroyOnLoad(this.gameObject);
        }
    }

    public static EvleLiaShareSDKProxy Instance //单例模式
    {
        get
        {
            if (mInstance == null)
            {
                // AddComponent runs Awake at once, which also assigns mInstance and marks the new
                // object to survive scene loads.
                mInstance = new GameObject(typeof(EvleLiaShareSDKProxy).Name).AddComponent<EvleLiaShareSDKProxy>();
            }
            return mInstance;
        }
    }

    /// <summary>
    /// 初始化 ShareSDK 及分享平台（微信朋友圈）
    /// </summary>
    public void InitPlatforms()
    {
        // The flag is set before the SDK calls, so if one of them throws, initialisation is not
        // tried again.
        if (mInited)
        {
            return;
        }
        mInited = true;

        ShareSDK.open("YOUR_SHARESDK_APP_KEY");

        Hashtable wechat = new Hashtable();
        wechat["app_id"] = "YOUR_WECHAT_APP_ID";
        wechat["app_secret"] = "YOUR_WECHAT_APP_SECRET";
        ShareSDK.setPlatformConfig(PlatformType.WeChatTimeline, wechat);
    }

    /// <summary>
    /// 分享文字
    /// </summary>
    public void ShareText(string text, PlatformType type, Action<string> callback)
    {
        Hashtable content = new Hashtable();
        content["content"] = text;
        // The same text is used as both body and title.
        content["title"] = text;
        Share(type, content, callback);
    }

    /// <summary>
    /// 分享图片（本地文件路径）
    /// </summary>
    public void ShareImg(string text, string imagePath, PlatformType type, Action<string> callback)
    {
        Hashtable content = new Hashtable();
        content["content"] = text;
        content["title"] = text;
        // The image entry is a path to a local file.
        content["image"] = imagePath;
        Share(type, content, callback);
    }

    private void Share(PlatformType type, Hashtable content, Action<string> callback)
    {
        // Called on every share, so callers do not need to call InitPlatforms first.
        InitPlatforms();
        ShareSDK.shareContent(type, content, (ResponseState state, PlatformType platform, Hashtable shareInfo, Hashtable error, bool end) =>
        {
            // Begin only signals that sharing started, so it is not passed on.
            if (state == ResponseState.Begin)
            {
                return;
            }
            if (state == ResponseState.Fail && error != null)
            {
                Debuger.Log("share fail: " + error["error_msg"]);
            }
            if (callback != null)
            {
                // Casts the ResponseState to int and sends it as text; on failure, the error
                // message is logged first if an error table came back.
                callback(((int)state).ToString());
            }
        });
    }
}
