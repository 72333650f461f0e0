// Stand-in for Cutscene (Cutscene editor framework): plays the events and actions under it in time order over game time, then stops.
using System.Collections.Generic;
using UnityEngine;

public class Cutscene : MonoBehaviour
{
    // Length of the timeline in seconds; 0 or less: it ends with its last event or action.
    public float length;

    float time;
    bool isPlaying;
    List<CutsceneEvent> events;
    List<CutsceneAction> actions;
    HashSet<CutsceneEvent> fired = new HashSet<CutsceneEvent>();
    HashSet<CutsceneAction> finished = new HashSet<CutsceneAction>();

    // The cutscene's name on its timeline: the name of its object.
    public string cutsceneName
    {
        get { return name; }
    }

    // True from Play until the end of the timeline is reached or Stop is called.
    public bool playing
    {
        get { return isPlaying; }
    }

    // Plays the timeline (from the start, or on from where it was if it is already playing).
    public void Play()
    {
        if (isPlaying)
        {
            return;
        }
        Rewind();
        isPlaying = true;
        Step();
    }

    // Stops playing and goes back to the start; events not reached are not fired.
    public void Stop()
    {
        isPlaying = false;
        Rewind();
    }

    void Rewind()
    {
        time = 0f;
        fired.Clear();
        finished.Clear();
        events = new List<CutsceneEvent>(GetComponentsInChildren<CutsceneEvent>(true));
        actions = new List<CutsceneAction>(GetComponentsInChildren<CutsceneAction>(true));
        // in time order; events at the same time keep their order in the hierarchy
        events = SortByStart(events, delegate(CutsceneEvent e) { return e.startTime; });
        actions = SortByStart(actions, delegate(CutsceneAction a) { return a.startTime; });
    }

    static List<T> SortByStart<T>(List<T> items, System.Func<T, float> start)
    {
        List<T> sorted = new List<T>();
        List<int> index = new List<int>();
        for (int i = 0; i < items.Count; i++)
        {
            index.Add(i);
        }
        index.Sort(delegate(int a, int b)
        {
            int c = start(items[a]).CompareTo(start(items[b]));
            return c != 0 ? c : a.CompareTo(b);
        });
        foreach (int i in index)
        {
            sorted.Add(items[i]);
        }
        return sorted;
    }

    float End()
    {
        if (length > 0f)
        {
            return length;
        }
        float end = 0f;
        foreach (CutsceneEvent e in events)
        {
            if (e != null)
            {
                end = Mathf.Max(end, e.startTime);
            }
        }
        foreach (CutsceneAction a in actions)
        {
            if (a != null)
            {
                end = Mathf.Max(end, a.startTime + Mathf.Max(a.duration, 0f));
            }
        }
        return end;
    }

    void Update()
    {
        if (!isPlaying)
        {
            return;
        }
        time += Time.deltaTime;
        Step();
    }

    // Fires the events and drives the actions that the current time has reached; stops at the end.
    void Step()
    {
        float end = End();
        bool over = time >= end;
        float now = over ? end : time;

        foreach (CutsceneEvent e in events)
        {
            if (!isPlaying)
            {
                return; // an event stopped the cutscene
            }
            if (e == null || fired.Contains(e) || e.startTime > now)
            {
                continue;
            }
            fired.Add(e);
            e.Fire();
        }
        foreach (CutsceneAction a in actions)
        {
            if (!isPlaying)
            {
                return;
            }
            if (a == null || finished.Contains(a) || a.startTime > now)
            {
                continue;
            }
            float value = a.duration > 0f ? Mathf.Clamp01((now - a.startTime) / a.duration) : 1f;
            if (value >= 1f)
            {
                finished.Add(a);
            }
            a.Drive(value);
        }
        if (over && isPlaying)
        {
            isPlaying = false;
        }
    }
}
