using UnityEngine;

/// <summary>
/// Analytics events; each one is written to the log.
/// </summary>
public class ZRAnalytics
{
    public static void SendData(ZRAnalyticsEvent analyticsEvent, ZRAnalyticsParam param, string label, int value)
    {
        SendData(analyticsEvent, param.ToString(), label, value);
    }

    public static void SendData(ZRAnalyticsEvent analyticsEvent, string param, string label, int value)
    {
        Debug.Log("Analytics: " + analyticsEvent + ", " + param + ", " + label + ", " + value);
    }

    /// <summary>
    /// Called on every window show with the window's name.
    /// </summary>
    public static void SendWindow(string window)
    {
        Debug.Log("Analytics: Window, " + window);
    }
}
