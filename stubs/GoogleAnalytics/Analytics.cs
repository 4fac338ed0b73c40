// Stand-in for the analytics plugin: no hit leaves the machine. Each hit is written to the log
// and kept in order in Hits.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
    public static readonly List<string> Hits = new List<string>();

    void Send(string hit)
    {
        Hits.Add(hit);
        Debug.Log("Analytics: " + hit);
    }

    public void StartSession() => Send("Session start");
    /// <summary>Hits are sent as they are logged, so nothing waits here.</summary>
    public void DispatchHits() { }
    public void LogScreen(string title) => Send("Screen: " + title);
    public void LogEvent(EventHitBuilder builder) => Send("Event: " + builder);
}

public class EventHitBuilder
{
    string category, action, label;
    long value;

    public EventHitBuilder SetEventCategory(string eventCategory) { category = eventCategory; return this; }
    public EventHitBuilder SetEventAction(string eventAction) { action = eventAction; return this; }
    public EventHitBuilder SetEventLabel(string eventLabel) { label = eventLabel; return this; }
    public EventHitBuilder SetEventValue(long EventValue) { value = EventValue; return this; }
    public override string ToString() => category + " / " + action + " / " + label + " / " + value;
}
