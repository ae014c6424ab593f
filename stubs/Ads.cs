// Stand-ins for the ad and analytics services: AdBuddiz's binding and Google Analytics v3.
// Neither is rebuilt: each writes what it was asked to the standard output, shows no ad and sends nothing.
using System;
using UnityEngine;

public static class AdBuddizBinding
{
    public static void SetAndroidPublisherKey(string publisherKey) => Console.WriteLine("AdBuddiz: publisher key " + publisherKey);
    public static void CacheAds() => Console.WriteLine("AdBuddiz: cache ads");
    public static void ShowAd() => Console.WriteLine("AdBuddiz: show ad");
}

public class AppViewHitBuilder
{
    internal string screenName;
    public AppViewHitBuilder SetScreenName(string screenName)
    {
        this.screenName = screenName;
        return this;
    }
}

public class GoogleAnalyticsV3 : MonoBehaviour
{
    /// <summary>
    /// This only prints. The Google Analytics plugin sends a screen hit.
    /// </summary>
    public void LogScreen(string title) => Console.WriteLine("Analytics: screen " + title);
    public void LogScreen(AppViewHitBuilder builder) => LogScreen(builder.screenName);
    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value) =>
        Console.WriteLine($"Analytics: event {eventCategory} / {eventAction} / {eventLabel} / {value}");
}
