/*
 * Keeps one persistent JPush receiver object: the first instance survives scene loads and
 * initialises JPush with its own name, and later copies destroy themselves.
 */
using UnityEngine;
using JPush;

public class EvleLiaJPushProxy : MonoBehaviour
{
    private EvleLiaJPushProxy(){}

    static EvleLiaJPushProxy mInstance = null;

    void Awake()
    {
        if(mInstance != null)
        {
            GameObject.Destroy(this.gameObject);
        }
        else
        {
            mInstance = this;
            GameObject.DontDestroyOnLoad(this.gameObject);
            Init();
        }
    }
	
    public static EvleLiaJPushProxy Instance //单例模式
    {
        get
        {
            // AddComponent runs Awake, which stores the instance and calls Init.
            if (mInstance == null)
            {
                mInstance = new GameObject(typeof(EvleLiaJPushProxy).Name)
                {
                    transform =
                    {
                        position = Vector3.zero, 
                        rotation = Quaternion.identity, 
                        localScale = Vector3.one
                    }
                }.AddComponent<EvleLiaJPushProxy>();
            }
            return mInstance;
        }
    }

    public void Init()
    {
        JPushBinding.setDebug(true);
        // The object's name is passed so JPush can deliver callbacks such as recvMessage to this
        // object; debug mode is switched on first.
        JPushBinding.initJPush(this.gameObject.name, string.Empty);  //初始化
    }

    void recvMessage(string str)
    {
        Debuger.Log("recv----message-----" + str);
    }

    void openNotification(string str)
    {

    }

    void beforeQuit()
    {
        JPushBinding.isQuit();
    }

}
