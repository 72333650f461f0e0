/*
 * Bridges the game to the Android Java activity for purchases, exit dialogs, device and channel
 * strings, and analytics events. Every call goes through the current activity object, which is
 * looked up once and cached. Purchase and exit results come back asynchronously as messages sent
 * to this object's name and a named method. The component is kept as one object that outlives
 * level loads. Each of the two asynchronous requests keeps a single pending callback, which the
 * reply method takes and clears before invoking.
 */
using UnityEngine;
using System;

/// <summary>
/// 与 Android（Java）端通讯：计费、TalkingData 统计、手机信息、运营商退出界面。
/// 调用经 UnityPlayer.currentActivity 发往 Java；Java 端的异步结果用 UnitySendMessage 发回本对象
/// （OnPurchaseResult / OnExitResult），所以这是一个常驻的 MonoBehaviour 单例。
/// </summary>
public class JavaCommunication : MonoBehaviour
{
    /// <summary>
    /// 本地验签开关：不为 0 时 GameFlow（mIsSignEnsure 且 mIsSignLocal）检查 APK 签名
    /// </summary>
    public static int SignatureVerify = 1;

    /// <summary>
    /// 是否强制使用移动基地的退出界面（返回键）
    /// </summary>
    public bool mIsForceYDJD = false;

    /// <summary>
    /// Set by Awake, including the Awake run by the first Instance read, which creates a GameObject
    /// named after the class.
    /// </summary>
    static JavaCommunication mInstance = null;

    private AndroidJavaObject mActivity = null;

    //等待 Java 端回复的支付、退出回调
    private Action<int> mPurchaseCallback = null;
    private Action<string> mExitCallback = null;

    //支付结果：1 成功 2 失败 3 取消
    private const int RESULT_BUY_FAIL = 2;

    public static JavaCommunication Instance //单例模式
    {
        get
        {
            if (mInstance == null)
            {
                // Adding the component to an active new object runs its Awake at once, which
                // stores the instance and marks it to survive level loads.
                mInstance = new GameObject(typeof(JavaCommunication).Name).AddComponent<JavaCommunication>();
            }
            return mInstance;
        }
    }

    void Awake()
    {
        // A second copy, for example one placed in a later scene, destroys its whole GameObject
        // and leaves the first instance in place.
        if (mInstance != null && mInstance != this)
        {
            GameObject.Destroy(this.gameObject);
            return;
        }
        mInstance = this;
        GameObject.DontDestroyOnLoad(this.gameObject);
    }

    private AndroidJavaObject Activity
    {
        get
        {
            // The activity is fetched through UnityPlayer.currentActivity on first use and reused
            // for all later calls.
            if (mActivity == null)
            {
                AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                mActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            }
            return mActivity;
        }
    }

    #region 计费

    /// <summary>
    /// 发起支付，结果（1 成功 2 失败 3 取消）由 Java 端异步发回 OnPurchaseResult 后回调
    /// </summary>
    public void Purchase(int id, Action<int> callback)
    {
        Debuger.Log("JavaCommunication.Purchase " + id);
        mPurchaseCallback = callback;
        // The object's name and the reply method's name are passed so the Java side can send the
        // result back here. A new purchase before the reply replaces the stored callback.
        Activity.Call("purchase", id, gameObject.name, "OnPurchaseResult");
    }

    /// <summary>
    /// Java 端支付结果（UnitySendMessage）
    /// </summary>
    void OnPurchaseResult(string result)
    {
        Debuger.Log("JavaCommunication.OnPurchaseResult " + result);
        int code;
        // A reply that is not an integer is treated as a failure, code 2.
        if (!int.TryParse(result, out code))
        {
            code = RESULT_BUY_FAIL;
        }
        // The callback is cleared before it runs, so a callback that starts another purchase keeps
        // its new callback.
        Action<int> callback = mPurchaseCallback;
        mPurchaseCallback = null;
        if (callback != null)
        {
            callback(code);
        }
    }

    /// <summary>
    /// 上报支付记录
    /// </summary>
    public void RecordPay(string money, string appId, string payId, string payResult, string payStatus, string extra)
    {
        Activity.Call("recordPay", money, appId, payId, payResult, payStatus, extra);
    }

    #endregion

    #region 退出

    /// <summary>
    /// 是否移动基地版本
    /// </summary>
    public bool IsJIDI()
    {
        return Activity.Call<bool>("isJIDI");
    }

    /// <summary>
    /// 弹出运营商的退出界面，"1" 表示确认退出
    /// </summary>
    public void Exit(Action<string> callback)
    {
        mExitCallback = callback;
        // Works like Purchase: the result string goes to OnExitResult, and a second call before
        // the reply replaces the pending callback.
        Activity.Call("exitGame", gameObject.name, "OnExitResult");
    }

    void OnExitResult(string result)
    {
        Action<string> callback = mExitCallback;
        mExitCallback = null;
        if (callback != null)
        {
            callback(result);
        }
    }

    #endregion

    #region 手机、渠道信息

    /// <summary>
    /// Each read of these properties makes a fresh call into Java; nothing is cached here.
    /// </summary>
    public string GetIMEI
    {
        get { return Activity.Call<string>("getIMEI"); }
    }

    public string GetOperatorId
    {
        get { return Activity.Call<string>("getOperatorId"); }
    }

    public string PRODUCT_ID
    {
        get { return Activity.Call<string>("getProductId"); }
    }

    public string CompanyName
    {
        get { return Activity.Call<string>("getCompanyName"); }
    }

    public string QQNumber
    {
        get { return Activity.Call<string>("getQQNumber"); }
    }

    #endregion

    #region TalkingData 统计

    public void OnTDEvent(string eventId)
    {
        OnTDEvent(eventId, string.Empty);
    }

    public void OnTDEvent(string eventId, string label)
    {
        Activity.Call("onTDEvent", eventId, label);
    }

    /// <summary>
    /// 充值请求（订单由 Java 端生成，OnTDVirtualChargeSuccess 完成最近一笔）
    /// </summary>
    public void OnTDVirtualChargeRequest(string item, int money, int amount)
    {
        // Only the request is sent from here; OnTDVirtualChargeSuccess takes no arguments.
        Activity.Call("onTDVirtualChargeRequest", item, money, amount);
    }

    public void OnTDVirtualChargeSuccess()
    {
        Activity.Call("onTDVirtualChargeSuccess");
    }

    public void OnTDItemPurchase(string item, int count, double price)
    {
        Activity.Call("onTDItemPurchase", item, count, price);
    }

    public void OnTDItemUse(string item, int count)
    {
        Activity.Call("onTDItemUse", item, count);
    }

    public void OnTDReward(int amount, string reason)
    {
        Activity.Call("onTDReward", amount, reason);
    }

    public void OnTDMissionBegin(string missionId)
    {
        Activity.Call("onTDMissionBegin", missionId);
    }

    public void OnTDMissionCompleted(string missionId)
    {
        Activity.Call("onTDMissionCompleted", missionId);
    }

    public void OnTDMissionFailed(string missionId, string cause)
    {
        Activity.Call("onTDMissionFailed", missionId, cause);
    }

    /// <summary>
    /// 记录关卡帧率
    /// </summary>
    public void RecordLevel(string levelId, string fps)
    {
        Activity.Call("recordLevel", levelId, fps);
    }

    #endregion
}
