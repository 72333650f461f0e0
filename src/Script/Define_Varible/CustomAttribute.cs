/*
 * Nests an attribute that tags a behaviour class with exactly one InteractItemType; the attribute
 * can't repeat on a class and isn't inherited by subclasses.
 */
using System;
using GameCommon;

/// <summary>
/// 自定义特性
/// </summary>
public class CustomAttribute
{
    /// <summary>
    /// 标记交互物行为脚本所对应的交互物类型
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class CustomBehave : Attribute
    {
        public InteractItemType type;

        public CustomBehave(InteractItemType type)
        {
            this.type = type;
        }
    }
}
