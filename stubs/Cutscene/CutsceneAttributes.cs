// Stand-in for the Cutscene editor framework's attributes: the name an event/action shows, methods left off the timeline, action methods.
using System;

// The name an event or action component goes by on the timeline.
[AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
public class CutsceneEventOverrideNameAttribute : Attribute
{
    public CutsceneEventOverrideNameAttribute(string name)
    {
    }
}

// A method of an event or action component that the timeline does not call.
[AttributeUsage(AttributeTargets.Method, Inherited = true, AllowMultiple = false)]
public class CutsceneEventExcludeAttribute : Attribute
{
}

// A method of an action component that the timeline drives with a value over the action's duration.
[AttributeUsage(AttributeTargets.Method, Inherited = true, AllowMultiple = false)]
public class CutsceneActionAttribute : Attribute
{
    public readonly string name;

    public CutsceneActionAttribute(string name)
    {
        this.name = name;
    }
}
