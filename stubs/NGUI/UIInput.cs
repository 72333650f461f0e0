// Stand-in for NGUI's UIInput: an input field holding its text; onChange runs when the text changes.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] string mValue = "";
    [SerializeField] string mDefaultText = "";

    public string value
    {
        get { return mValue; }
        set
        {
            string v = value ?? "";
            if (v == mValue) return;
            mValue = v;
            EventDelegate.Execute(onChange);
        }
    }

    /// <summary>The text shown while the field is empty.</summary>
    public string defaultText
    {
        // No setter here; NGUI's defaultText can be assigned.
        get { return mDefaultText; }
    }
}
