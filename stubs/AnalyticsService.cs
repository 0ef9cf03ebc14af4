// Stand-in for the analytics service: each event logs.
using UnityEngine;

public static class AnalyticsService
{
    public static void Report(string name) => Debug.Log("Analytics: " + name);
    public static void LogAchievedLevelEvent(string name) => Debug.Log("Analytics: achieved " + name);
}
