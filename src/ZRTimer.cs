using System;
using UnityEngine;

/// <summary>
/// A countdown kept in PlayerPrefs: key holds the start time in UTC seconds since 1970, 0 when
/// the timer is not started.
/// </summary>
[Serializable]
public class ZRTimer
{
    public string key = "Timer";

    /// <summary>
    /// Length in seconds.
    /// </summary>
    public int duration = 86400;

    public bool started
    {
        get
        {
            return this.start != 0;
        }
    }

    /// <summary>
    /// Seconds left as of the last Update; negative once the time is over, 0 when not started.
    /// </summary>
    public int left;

    private int start;

    public ZRTimer()
    {
    }

    public ZRTimer(string key)
    {
        this.key = key;
    }

    public static int Now()
    {
        return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    /// <summary>
    /// Loads the saved start.
    /// </summary>
    public void Init()
    {
        this.start = PlayerPrefs.GetInt(this.key, 0);
    }

    /// <summary>
    /// True while time is left. A timer that is not started has none.
    /// </summary>
    public bool Update()
    {
        if (!this.started)
        {
            this.left = 0;
            return false;
        }
        this.left = this.duration - (Now() - this.start);
        return this.left > 0;
    }

    /// <summary>
    /// Starts the countdown now and saves it.
    /// </summary>
    public void Save()
    {
        this.start = Now();
        this.left = this.duration;
        PlayerPrefs.SetInt(this.key, this.start);
    }

    /// <summary>
    /// Stops the timer and clears the saved start.
    /// </summary>
    public void Complete()
    {
        this.start = 0;
        this.left = 0;
        PlayerPrefs.SetInt(this.key, 0);
    }

    /// <summary>
    /// The time left now, as hh:mm:ss; 00:00:00 once it is over.
    /// </summary>
    public override string ToString()
    {
        if (!this.started)
        {
            return Format(0);
        }
        return Format(Mathf.Max(this.duration - (Now() - this.start), 0));
    }

    public string DurationToString()
    {
        return Format(this.duration);
    }

    /// <summary>
    /// Hours are not wrapped into days: 90000 seconds give 25:00:00.
    /// </summary>
    private static string Format(int seconds)
    {
        return (seconds / 3600).ToString("00") + ":" + (seconds / 60 % 60).ToString("00") + ":" + (seconds % 60).ToString("00");
    }
}
