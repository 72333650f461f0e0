// Host support for the input commands `click NAME` and `screen`: a tap on a named
// widget of the window on top, delivered through NGUI's UICamera, and a print of the shown windows' labels.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class UICommands
{
    /// <summary>
    /// A tap on the widget named name. The showing windows are searched from the one on top (the latest
    /// shown) down for an active widget of that name; where none has it, the tap lands on a blank child of
    /// that name made under the window on top whose click handler names it (else the top one that takes
    /// clicks): the button's art is missing, not its name.
    /// The tap is delivered as UICamera delivers one: the OnClick message to the widget. Returns whether it
    /// was delivered (not when input is locked or the widget's collider is switched off).
    /// </summary>
    public static bool Click(string name)
    {
        UIManager manager = UIManager.Instance;
        if (manager == null)
        {
            Console.WriteLine("click " + name + ": there is no UI");
            return false;
        }
        List<UIBase> showing = manager.GetShowingUI();
        if (showing.Count == 0)
        {
            Console.WriteLine("click " + name + ": no window is showing");
            return false;
        }

        UIBase window = null;
        GameObject target = null;
        for (int i = showing.Count - 1; i >= 0 && target == null; i--)
        {
            target = FindActiveChild(showing[i].transform, name);
            if (target != null) window = showing[i];
        }
        if (target == null)
        {
            window = TopWindowTakingClicks(showing, name);
            target = new GameObject(name);
            target.layer = window.gameObject.layer;
            target.transform.parent = window.transform;
            target.transform.localPosition = Vector3.zero;
            target.transform.localScale = Vector3.one;
        }

        // A widget that has no click route of its own (blank art) reaches its window as its button would.
        if (target.GetComponent<UIButton>() != null || target.GetComponent<UIEventListener>() == null)
        {
            window.ListenClick(target);
        }

        bool delivered = UICamera.Notify(target, "OnClick", null);
        if (!delivered)
        {
            Console.WriteLine("click " + name + ": the tap does not reach " + window.GetType().Name + " (input locked or widget switched off)");
        }
        return delivered;
    }

    /// <summary>
    /// Prints each shown window (the one on top last) with the text of its visible labels.
    /// </summary>
    public static void Screen()
    {
        UIManager manager = UIManager.Instance;
        List<UIBase> showing = manager != null ? manager.GetShowingUI() : new List<UIBase>();
        if (showing.Count == 0)
        {
            Console.WriteLine("(no window is showing)");
            return;
        }
        foreach (UIBase ui in showing)
        {
            Console.WriteLine("[" + ui.GetType().Name + "]");
            foreach (UILabel label in ui.GetComponentsInChildren<UILabel>())
            {
                if (!label.enabled || string.IsNullOrEmpty(label.text)) continue;
                Console.WriteLine("  " + label.name + ": " + label.text.Replace("\r", "").Replace("\n", " / "));
            }
        }
    }

    /// <summary>The first active object named name below root (depth first, in hierarchy order).</summary>
    static GameObject FindActiveChild(Transform root, string name)
    {
        for (int i = 0; i < root.childCount; i++)
        {
            Transform child = root.GetChild(i);
            if (!child.gameObject.activeInHierarchy) continue;
            if (child.name == name) return child.gameObject;
            GameObject found = FindActiveChild(child, name);
            if (found != null) return found;
        }
        return null;
    }

    /// <summary>The latest shown window whose OnClickEventEntry names the widget (the windows match clicks by the
    /// widget's name), else the latest that handles clicks (overrides OnClickEventEntry), else the latest.</summary>
    static UIBase TopWindowTakingClicks(List<UIBase> showing, string name)
    {
        UIBase taking = null;
        for (int i = showing.Count - 1; i >= 0; i--)
        {
            System.Reflection.MethodInfo entry = showing[i].GetType().GetMethod("OnClickEventEntry", new Type[] { typeof(GameObject) });
            if (entry.DeclaringType == typeof(UIBase)) continue;
            if (NamesString(entry, name)) return showing[i];
            if (taking == null) taking = showing[i];
        }
        return taking ?? showing[showing.Count - 1];
    }

    /// <summary>Whether the method's code loads the string literal s (IL ldstr).</summary>
    static bool NamesString(System.Reflection.MethodInfo method, string s)
    {
        byte[] il = method.GetMethodBody().GetILAsByteArray();
        for (int i = 0; i + 4 < il.Length; i++)
        {
            if (il[i] != 0x72 || il[i + 4] != 0x70) continue;
            try
            {
                if (method.Module.ResolveString(BitConverter.ToInt32(il, i + 1)) == s) return true;
            }
            catch (ArgumentException) { }
        }
        return false;
    }
}
