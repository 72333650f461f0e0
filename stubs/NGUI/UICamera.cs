// Stand-in for NGUI's UICamera: the UI camera's event component. It delivers events (OnClick, OnPress, ...)
// to UI objects as messages; the host and tests deliver a tap with UICamera.Notify(go, "OnClick", null).
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    static readonly List<UICamera> mList = new List<UICamera>();

    /// <summary>Whether this camera takes mouse / touch input (the scripts switch both off to lock input).</summary>
    public bool useMouse = true;
    public bool useTouch = true;

    /// <summary>The camera that sent the latest event.</summary>
    public static Camera currentCamera;

    /// <summary>The camera of the first enabled UICamera.</summary>
    public static Camera mainCamera
    {
        get
        {
            for (int i = 0; i < mList.Count; i++)
            {
                if (mList[i] != null) return mList[i].GetComponent<Camera>();
            }
            return null;
        }
    }

    void Awake()
    {
        // NGUI requires a Camera beside the UICamera.
        if (GetComponent<Camera>() == null) gameObject.AddComponent<Camera>();
    }

    void OnEnable()
    {
        if (!mList.Contains(this)) mList.Add(this);
    }

    void OnDisable()
    {
        mList.Remove(this);
    }

    void Update()
    {
        // Each frame the UI camera is the one that handles events.
        currentCamera = GetComponent<Camera>();
    }

    static bool InputAllowed()
    {
        bool anyCamera = false;
        for (int i = 0; i < mList.Count; i++)
        {
            UICamera cam = mList[i];
            if (cam == null) continue;
            anyCamera = true;
            if (cam.useMouse || cam.useTouch) return true;
        }
        return !anyCamera;
    }

    /// <summary>
    /// Delivers the event funcName (with arg, or no argument when arg is null) to target as a message,
    /// reaching the scripts' handlers, UIEventListener, UIButton and UIToggle. As for a real touch, nothing
    /// is delivered when target is missing or inactive, when its collider is switched off, or when the
    /// UI cameras have input switched off (useMouse and useTouch false). Returns whether it was delivered.
    /// </summary>
    public static bool Notify(GameObject target, string funcName, object arg)
    {
        if (target == null || !target.activeInHierarchy) return false;
        Collider col = target.GetComponent<Collider>();
        if (col != null && !col.enabled) return false;
        if (!InputAllowed()) return false;

        Camera cam = mainCamera;
        if (cam != null) currentCamera = cam;
        target.SendMessage(funcName, arg, SendMessageOptions.DontRequireReceiver);
        return true;
    }
}
