// Stand-in for HeavyDutyInspector.HideConditional (HeavyDutyInspector editor asset): an inspector hint, a plain attribute here.
using System;

namespace HeavyDutyInspector
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HideConditionalAttribute : Attribute
    {
        // Shown in the inspector while the bool field conditionName equals visibleState.
        public HideConditionalAttribute(string conditionName, bool visibleState)
        {
        }

        // Shown in the inspector while the int/enum field conditionName equals value.
        public HideConditionalAttribute(string conditionName, int value)
        {
        }
    }
}
