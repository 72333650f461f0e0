// Stand-in for UnityEngine.Camera and CameraClearFlags (Unity 4 API): camera settings, Camera.main, screen-to-world mapping.
using System;

namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        Color = 2,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4
    }

    public class Camera : Behaviour
    {
        float m_Fov = 60f;
        float m_Near = 0.3f;
        float m_Far = 1000f;

        public float fieldOfView { get { return m_Fov; } set { m_Fov = value; } }
        /// <summary>
        /// Read-only here and fixed at 0.3; in Unity nearClipPlane can also be set.
        /// </summary>
        public float nearClipPlane { get { return m_Near; } }
        public float farClipPlane { get { return m_Far; } set { m_Far = value; } }
        /// <summary>
        /// There is no setter, so this stub's camera is never orthographic and the orthographic
        /// branches below never run; in Unity, orthographic can be set.
        /// </summary>
        public bool orthographic { get; }
        public float orthographicSize { get; set; }
        public Color backgroundColor { get; set; }
        public CameraClearFlags clearFlags { get; set; }
        public int cullingMask { get; set; }
        public float depth { get; set; }
        public float[] layerCullDistances { get; set; }

        public Camera()
        {
            orthographicSize = 5f;
            cullingMask = -1;
            clearFlags = CameraClearFlags.Skybox;
            backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        }

        /// <summary>
        /// This is always the screen's width over its height and is read-only here; in Unity,
        /// aspect can also be set.
        /// </summary>
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>The first enabled camera tagged "MainCamera" on an active object.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.SceneObjects())
                {
                    if (!go.m_Live || go.m_Tag != "MainCamera") continue;
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.m_Enabled) return c;
                }
                return null;
            }
        }

        /// <summary>Screen point (pixels, z = distance in front of the camera) to world space.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float vx = position.x / Screen.width * 2f - 1f;
            float vy = position.y / Screen.height * 2f - 1f;
            float halfH = orthographic ? orthographicSize : position.z * (float)Math.Tan(m_Fov * 0.5f * Mathf.Deg2Rad);
            Vector3 local = new Vector3(vx * halfH * aspect, vy * halfH, position.z);
            Transform t = transform;
            return t.position + t.rotation * local;
        }

        /// <summary>Viewport point (0..1, z = distance in front of the camera) to world space.</summary>
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            return ScreenToWorldPoint(new Vector3(position.x * Screen.width, position.y * Screen.height, position.z));
        }

        /// <summary>World point to viewport (0..1; z = distance in front of the camera).</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 local = Quaternion.Inverse(t.rotation) * (position - t.position);
            float halfH = orthographic ? orthographicSize : Math.Abs(local.z) * (float)Math.Tan(m_Fov * 0.5f * Mathf.Deg2Rad);
            if (halfH == 0f) return new Vector3(0.5f, 0.5f, local.z);
            return new Vector3(local.x / (halfH * aspect) * 0.5f + 0.5f, local.y / halfH * 0.5f + 0.5f, local.z);
        }

        internal override void OnCloned()
        {
            if (layerCullDistances != null) layerCullDistances = (float[])layerCullDistances.Clone();
        }
    }
}
