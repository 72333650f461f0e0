// Stand-in for UnityEngine.Renderer, MeshRenderer, SkinnedMeshRenderer, TrailRenderer, MeshFilter, Skybox, Light, Projector (Unity 4 API): plain state holders.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        internal bool m_Enabled = true;
        internal Material[] m_SharedMaterials;
        internal bool m_Instanced;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        Material[] Shared
        {
            get
            {
                if (m_SharedMaterials == null)
                {
                    Material m = new Material();
                    m.name = "Default-Diffuse";
                    m_SharedMaterials = new Material[] { m };
                }
                return m_SharedMaterials;
            }
        }

        public Material sharedMaterial
        {
            get { Material[] s = Shared; return s.Length > 0 ? s[0] : null; }
            set
            {
                Material[] s = (Material[])Shared.Clone();
                if (s.Length == 0) s = new Material[1];
                s[0] = value;
                m_SharedMaterials = s;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])Shared.Clone(); }
            set { m_SharedMaterials = value != null ? (Material[])value.Clone() : new Material[0]; }
        }

        /// <summary>As Unity: the first use makes the renderer's own copies of its materials.</summary>
        public Material material
        {
            get
            {
                InstanceMaterials();
                Material[] s = Shared;
                return s.Length > 0 ? s[0] : null;
            }
            set { sharedMaterial = value; m_Instanced = true; }
        }

        public Material[] materials
        {
            get { InstanceMaterials(); return (Material[])Shared.Clone(); }
        }

        void InstanceMaterials()
        {
            if (m_Instanced) return;
            Material[] s = Shared;
            for (int i = 0; i < s.Length; i++)
                if (s[i] != null) s[i] = s[i].CloneMaterial();
            m_Instanced = true;
        }

        /// <summary>Art is not here: the bounds are a unit box at the object's position, scaled like it.</summary>
        public Bounds bounds
        {
            get { return new Bounds(transform.position, transform.lossyScale); }
        }

        internal override void OnCloned()
        {
            if (m_SharedMaterials != null) m_SharedMaterials = (Material[])m_SharedMaterials.Clone();
            m_Instanced = false;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        Dictionary<int, float> m_BlendShapes = new Dictionary<int, float>();

        public void SetBlendShapeWeight(int index, float value) { m_BlendShapes[index] = value; }

        public float GetBlendShapeWeight(int index)
        {
            float v;
            return m_BlendShapes.TryGetValue(index, out v) ? v : 0f;
        }

        internal override void OnCloned()
        {
            base.OnCloned();
            m_BlendShapes = new Dictionary<int, float>(m_BlendShapes);
        }
    }

    public class TrailRenderer : Renderer
    {
    }

    public class MeshFilter : Component
    {
        /// <summary>
        /// In this stub this is read-only and never assigned, so it is always null; Unity's
        /// sharedMesh can be both read and set and returns the mesh asset.
        /// </summary>
        public Mesh sharedMesh { get; }
    }

    public class Skybox : Behaviour
    {
        public Material material { get; set; }
    }

    public class Light : Behaviour
    {
        float m_Intensity = 1f;
        public float intensity { get { return m_Intensity; } set { m_Intensity = value; } }
    }

    public class Projector : Behaviour
    {
        float m_Near = 0.1f, m_Far = 100f, m_Fov = 60f;
        public float nearClipPlane { get { return m_Near; } set { m_Near = value; } }
        public float farClipPlane { get { return m_Far; } set { m_Far = value; } }
        public float fieldOfView { get { return m_Fov; } set { m_Fov = value; } }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static Matrix4x4 matrix { get; set; }
        /// <summary>
        /// The three draw calls have empty bodies in this stub, while Unity draws these gizmos in
        /// the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }
}
