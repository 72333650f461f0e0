// Stand-in for HeavyDutyInspector.HideConditional (HeavyDutyInspector editor asset): an inspector hint, a plain attribute here.
using System;

namespace HeavyDutyInspector
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HideConditionalAttribute : Attribute
    {
        public readonly string conditionName;
        public readonly object visibleValue;

        // Shown in the inspector while the bool field conditionName equals visibleState.
        public HideConditionalAttribute(string conditionName, bool visibleState)
        {
            this.conditionName = conditionName;
            visibleValue = visibleState;
        }

        // Shown in the inspector while the int/enum field conditionName equals value.
        public HideConditionalAttribute(string conditionName, int value)
        {
            this.conditionName = conditionName;
            visibleValue = value;
        }
    }
}
