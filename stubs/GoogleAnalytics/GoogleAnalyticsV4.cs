// Stand-in for the Google Analytics V4 plug-in: a MonoBehaviour that logs each screen and event.
using UnityEngine;

/// <summary>
/// Each call only writes to the log here, whereas the plug-in sends it on to Google Analytics.
/// </summary>
public class GoogleAnalyticsV4 : MonoBehaviour
{
    public void StartSession() { Debug.Log("Analytics: session started"); }
    public void LogScreen(string title) { Debug.Log("Analytics: screen " + title); }
    public void LogEvent(string category, string action, string label, long value) { Debug.Log("Analytics: event " + category + " / " + action); }
}
