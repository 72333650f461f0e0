/*
 * Shared, scene-surviving component that passes Unity's Update, FixedUpdate and LateUpdate calls
 * on to subscribed callbacks and runs delayed callbacks through coroutines. Instance finds or
 * creates the object named _CustomerUpdateMono on first access. Because DontDestroy is required,
 * adding this component also adds DontDestroy, so the object outlives scene loads. Subscribers
 * must unsubscribe themselves, since the delegates hold them until they are removed.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(DontDestroy))]
public class CustomerUpdateMono : MonoBehaviour
{
    public static CustomerUpdateMono Instance
    {
        get
        {
            // Only the first access, or one after the object is destroyed, searches the scene;
            // later calls reuse the cached component.
            if (_Instance == null)
            {
                GameObject obj = GameObject.Find("_CustomerUpdateMono");
                if (obj == null)
                    obj = new GameObject("_CustomerUpdateMono");

                _Instance = obj.GetComponent<CustomerUpdateMono>();
                if (_Instance == null)
                    _Instance = obj.AddComponent<CustomerUpdateMono>();
            }
            return _Instance;
        }
    }
    private static CustomerUpdateMono _Instance;

    private System.Action _OnUpdate;
    public void Subscribe(System.Action updateFunction)
    {
        if (updateFunction == null)
            return;

        // Null callbacks are ignored, and a callback subscribed twice runs twice per frame.
        if (_OnUpdate == null)
            _OnUpdate = updateFunction;
        else
            _OnUpdate += updateFunction;
    }
    public void Unsubscribe(System.Action updateFunction)
    {
        if (_OnUpdate != null)
            _OnUpdate -= updateFunction;
    }

    private System.Action _OnFixedUpdate;
    public void SubscribeFixedUpdate(System.Action updateFunction)
    {
        if (updateFunction == null)
            return;

        if (_OnFixedUpdate == null)
            _OnFixedUpdate = updateFunction;
        else
            _OnFixedUpdate += updateFunction;
    }
    public void UnsubscribeFixedUpdate(System.Action updateFunction)
    {
        if (_OnFixedUpdate != null)
            _OnFixedUpdate -= updateFunction;
    }

    private System.Action _OnLateUpdate;
    public void SubscribeLateUpdate(System.Action updateFunction)
    {
        if (updateFunction == null)
            return;

        if (_OnLateUpdate == null)
            _OnLateUpdate = updateFunction;
        else
            _OnLateUpdate += updateFunction;
    }
    public void UnsubscribeLateUpdate(System.Action updateFunction)
    {
        if (_OnLateUpdate != null)
            _OnLateUpdate -= updateFunction;
    }

    void Awake()
    {
        _OnUpdate = null;
        _OnFixedUpdate = null;
        _Action_Timers = new BetterList<System.Action>();
    }

    // Update is called once per frame
    void Update()
    {
        if (_OnUpdate != null)
            _OnUpdate();
    }

    /// <summary>
    /// Runs at the fixed physics step, which can happen several times or not at all in one frame.
    /// </summary>
    void FixedUpdate()
    {
        if (_OnFixedUpdate != null)
            _OnFixedUpdate();
    }

    void LateUpdate()
    {
        if (_OnLateUpdate != null)
            _OnLateUpdate();
    }

    private BetterList<System.Action> _Action_Timers;
    /// <summary>
    /// 设置延时调用
    /// </summary>
    /// <param name="t"></param>
    /// <param name="callback"></param>
    public void SetTimer(float t, System.Action callback)
    {
        StartCoroutine(OnSetTimer(t, callback));
    }
    IEnumerator OnSetTimer(float t, System.Action callback)
    {
        // WaitForSeconds counts scaled time, so a zero Time.timeScale holds the callback back; the
        // coroutine also stops if this object is disabled or destroyed.
        yield return new WaitForSeconds(t);
        if (callback != null)
        {
            callback();
        }
    }
}
