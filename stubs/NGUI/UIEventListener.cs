// Stand-in for NGUI's UIEventListener: forwards the events its object receives to delegates.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public delegate void ObjectDelegate(GameObject go, GameObject obj);

    /// <summary>
    /// Only click and drop are forwarded here; NGUI's listener has many more events.
    /// </summary>
    public VoidDelegate onClick;
    public ObjectDelegate onDrop;

    void OnClick()
    {
        if (onClick != null) onClick(gameObject);
    }

    void OnDrop(GameObject dropped)
    {
        if (onDrop != null) onDrop(gameObject, dropped);
    }

    /// <summary>The listener on go, added if it has none.</summary>
    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener;
    }
}
