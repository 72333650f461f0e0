// Stand-in for UnityEngine.Component and UnityEngine.Behaviour (Unity 4 API): parts of a GameObject; Behaviour adds enabled.
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject != null ? m_GameObject.m_Transform : null; } }

        internal override string GetNameInternal() { return m_GameObject != null ? m_GameObject.name : m_Name; }
        internal override void SetNameInternal(string value)
        {
            if (m_GameObject != null) m_GameObject.name = value;
            else m_Name = value ?? "";
        }

        /// <summary>Unity 4's old flag of the GameObject.</summary>
        public bool active
        {
            get { return m_GameObject.active; }
            set { m_GameObject.active = value; }
        }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }

        public Renderer renderer { get { return m_GameObject.renderer; } }
        public Collider collider { get { return m_GameObject.collider; } }
        public Camera camera { get { return m_GameObject.camera; } }
        public Light light { get { return m_GameObject.light; } }
        public Animation animation { get { return m_GameObject.animation; } }
        public AudioSource audio { get { return m_GameObject.audio; } }
        public Rigidbody rigidbody { get { return m_GameObject.rigidbody; } }
        public ParticleSystem particleSystem { get { return m_GameObject.particleSystem; } }

        public void SendMessage(string methodName, object value) { m_GameObject.SendMessage(methodName, value); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { m_GameObject.SendMessage(methodName, value, options); }

        /// <summary>Engine hook: the component was just attached to a GameObject.</summary>
        internal virtual void OnAttached() { }

        /// <summary>Engine hook: copy engine-side state after an Instantiate (fields are already copied).</summary>
        internal virtual void OnCloned() { }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                OnEnabledChanged();
            }
        }

        internal virtual void OnEnabledChanged() { }
    }
}
