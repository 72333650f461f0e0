// Stand-in for the UnityEngine attributes (Unity 4 API): SerializeField, HideInInspector, AddComponentMenu, RequireComponent, ExecuteInEditMode, SelectionBase, PropertyAttribute.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    public sealed class AddComponentMenu : Attribute
    {
        /// <summary>
        /// The path is ignored here; Unity lists the component under it in its component menu.
        /// </summary>
        public AddComponentMenu(string menuName) { }

    }

    /// <summary>AddComponent adds the required components first (as Unity).</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal Type m_Type0;

        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    public sealed class ExecuteInEditMode : Attribute
    {
    }

    public sealed class SelectionBase : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public abstract class PropertyAttribute : Attribute
    {
    }
}
