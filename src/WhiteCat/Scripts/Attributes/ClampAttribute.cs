/*
 * Marks a float range on a field, with min and max fixed in the constructor. It applies only to
 * fields, at most once per field.
 */
using UnityEngine;

namespace WhiteCat
{
    [System.AttributeUsage(System.AttributeTargets.Field,
        Inherited = true, AllowMultiple = false)]
    public sealed class ClampAttribute : PropertyAttribute
    {
        /// <summary>最小值</summary>
        public readonly float min;

        /// <summary>最大值</summary>
        public readonly float max;

        public ClampAttribute(float min, float max)
        {
            this.min = min;
            this.max = max;
        }
    }
}
