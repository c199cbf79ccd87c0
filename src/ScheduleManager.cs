/*
 * Runs an action after a delay, and again every interval until it has run `times` times, or until
 * UnSchedule when `forever`. A hidden DontDestroyOnLoad object's Update drives the timers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class ScheduleManager : MonoBehaviour
{
    class Entry
    {
        public UnityAction action;
        public float interval;
        public float elapsed;
        public bool forever;
        public int times;
        public int frame;
    }

    static ScheduleManager m_instance;
    readonly List<Entry> entries = new List<Entry>();

    static ScheduleManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                GameObject go = new GameObject("ScheduleManager");
                go.hideFlags = HideFlags.HideInHierarchy;
                DontDestroyOnLoad(go);
                m_instance = go.AddComponent<ScheduleManager>();
            }
            return m_instance;
        }
    }

    public static void Schedule(UnityAction action, float interval, bool forever = false, int times = 1)
    {
        // frame records the scheduling frame, so Update counts no time for the entry in that same
        // frame.
        Instance.entries.Add(new Entry { action = action, interval = interval, forever = forever, times = times, frame = Time.frameCount });
    }

    public static void UnSchedule(UnityAction action)
    {
        Instance.entries.RemoveAll(e => e.action == action);
    }

    void Update()
    {
        // Iterates a snapshot so that actions may schedule or unschedule; the Contains check skips
        // entries removed earlier in this pass.
        foreach (Entry e in entries.ToArray())
        {
            if (e.frame == Time.frameCount || !entries.Contains(e)) continue;
            e.elapsed += Time.deltaTime;
            if (e.elapsed + 1e-5f < e.interval) continue;
            // Subtracting the interval keeps the remainder: with interval 1 and frames of 0.4,
            // elapsed goes 0.4, 0.8, 1.2, fires, and carries 0.2; an entry runs at most once per
            // frame.
            e.elapsed -= e.interval;
            // The entry leaves the list before its action runs; forever entries ignore times.
            if (!e.forever && --e.times <= 0) entries.Remove(e);
            e.action();
        }
    }
}
