/*
 * Wraps the local clock and stores date-times in PlayerPrefs as the text of DateTime.ToBinary,
 * which FromBinary reverses. Elapsed and remaining times are taken against Now, so a positive
 * GetHoursToNow or GetSecondsToNow means the time is past, and a positive FromNow result means it
 * is still ahead. Single values use a plain string key; arrays go through the PlayerPrefsX string
 * array under one key.
 */
using System;
using UnityEngine;

/// <summary>
/// Local date-times, and date-times kept in PlayerPrefs as DateTime.ToBinary text.
/// </summary>
public static class DateTimeUtils
{
    public static DateTime Now ()
    {
        return DateTime.Now;
    }

    public static bool IsPast (DateTime dateTime)
    {
        // A time equal to now already counts as past.
        return dateTime <= Now ();
    }

    public static double GetHoursToNow (DateTime dateTime)
    {
        return (Now () - dateTime).TotalHours;
    }

    public static double GetSecondsToNow (DateTime dateTime)
    {
        return (Now () - dateTime).TotalSeconds;
    }

    public static float GetSecondsFromNow (DateTime dateTime)
    {
        return (float)(dateTime - Now ()).TotalSeconds;
    }

    public static TimeSpan GetTimeSpanFromNow (DateTime dateTime)
    {
        return dateTime - Now ();
    }

    /// <summary>
    /// "h:mm:ss"; a span already passed shows as 0:00:00.
    /// </summary>
    public static string TimeSpanToString (TimeSpan timeSpan)
    {
        if (timeSpan < TimeSpan.Zero) {
            timeSpan = TimeSpan.Zero;
        }
        // Hours are not wrapped at 24: 1 day 2 h 5 min 9 s shows as 26:05:09.
        return string.Format ("{0}:{1:00}:{2:00}", (int)timeSpan.TotalHours, timeSpan.Minutes, timeSpan.Seconds);
    }

    public static DateTime GetDataTimeFromBinaryString (string binaryString)
    {
        // long.Parse throws on text that is not a number, unlike GetPlayerPrefs.
        return DateTime.FromBinary (long.Parse (binaryString));
    }

    /// <summary>
    /// A missing or unreadable key gives defaultValue (by default DateTime.MinValue, long past).
    /// </summary>
    public static DateTime GetPlayerPrefs (string key, DateTime defaultValue = default (DateTime))
    {
        long binary;
        // A missing key reads as an empty string, which fails TryParse and gives defaultValue.
        if (long.TryParse (PlayerPrefs.GetString (key), out binary)) {
            return DateTime.FromBinary (binary);
        }
        return defaultValue;
    }

    public static void SetPlayerPrefs (string key, DateTime dateTime)
    {
        PlayerPrefs.SetString (key, dateTime.ToBinary ().ToString ());
    }

    public static void SetPlayerPrefsToNow (string key)
    {
        SetPlayerPrefs (key, Now ());
    }

    /// <summary>
    /// The kept date-time, or seconds from now when the key is missing.
    /// </summary>
    public static DateTime GetFutureSecondsPlayerPrefs (string key, double seconds)
    {
        // The default is computed on every call, so a missing key gives a moment that moves with
        // the clock until something is stored under key.
        return GetPlayerPrefs (key, Now ().AddSeconds (seconds));
    }

    public static DateTime[] GetPlayerPrefsX (string key)
    {
        string[] strings = CalriRio.PlayerPrefsX.GetStringArray (key);
        DateTime[] dateTimes = new DateTime[strings.Length];
        for (int i = 0; i < strings.Length; i++) {
            dateTimes [i] = GetDataTimeFromBinaryString (strings [i]);
        }
        return dateTimes;
    }

    public static void SetPlayerPrefsX (string key, DateTime[] dateTimes)
    {
        string[] strings = new string[dateTimes.Length];
        for (int i = 0; i < dateTimes.Length; i++) {
            strings [i] = dateTimes [i].ToBinary ().ToString ();
        }
        CalriRio.PlayerPrefsX.SetStringArray (key, strings);
    }
}
