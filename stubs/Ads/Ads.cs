// Stand-ins for the rewarded-ad and banner services (AdColony, Vungle, Unity Ads, AdMob): an ad is
// always available; showing one completes and reports on the next frame. A test may set the next
// result (watched to the end or skipped); nothing else does.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AdColony
{
    public delegate void V4VCResultDelegate(bool success, string name, int amount);
    public delegate void AdAvailabilityChangeDelegate(bool available, string zoneId);
    public delegate void VideoFinishedDelegate(bool adShown);

    public static V4VCResultDelegate OnV4VCResult;
    public static AdAvailabilityChangeDelegate OnAdAvailabilityChange;
    public static VideoFinishedDelegate OnVideoFinished;
    /// <summary>Whether the next ad is watched to the end (a test's setting).</summary>
    public static bool nextCompletes = true;

    public static void Configure(string appVersion, string appId, params string[] zoneIds) { }

    public static bool IsV4VCAvailable(string zoneId) { return true; }

    public static void OfferV4VC(bool popup, string zoneId) { ShowV4VC(popup, zoneId); }

    public static void ShowV4VC(bool popup, string zoneId)
    {
        bool completes = nextCompletes;
        EngineHost.NextFrame(() =>
        {
            if (OnVideoFinished != null) OnVideoFinished(completes);
            if (OnV4VCResult != null) OnV4VCResult(completes, "reward", completes ? 1 : 0);
        });
    }
}

public class AdFinishedEventArgs : EventArgs
{
    public bool IsCompletedView;
}

public static class Vungle
{
    public static event Action<AdFinishedEventArgs> onAdFinishedEvent;
    public static bool nextCompletes = true;

    public static void init(string androidAppId, string iosAppId, string windowsAppId) { }

    public static void onPause() { }

    public static void onResume() { }

    public static void playAdWithOptions(Dictionary<string, object> options)
    {
        AdFinishedEventArgs args = new AdFinishedEventArgs { IsCompletedView = nextCompletes };
        EngineHost.NextFrame(() => { if (onAdFinishedEvent != null) onAdFinishedEvent(args); });
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static ShowResult nextResult = ShowResult.Finished;

        /// <summary>From Show until the ad's result is reported.</summary>
        public static bool isShowing { get; private set; }

        public static void Initialize(string gameId) { }

        public static bool isReady() { return true; }

        public static void Show(string placementId, ShowOptions options)
        {
            ShowResult result = nextResult;
            isShowing = true;
            EngineHost.NextFrame(() =>
            {
                isShowing = false;
                if (options != null && options.resultCallback != null) options.resultCallback(result);
            });
        }
    }
}

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Top, Bottom }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public class AdRequest
    {
        public class Builder
        {
            public Builder AddTestDevice(string id) { return this; }
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class BannerView
    {
        public bool shown;

        public BannerView(string adUnitId, AdSize size, AdPosition position) { }

        public void LoadAd(AdRequest request) { }

        public void Show() { shown = true; }

        public void Hide() { shown = false; }

        public void Destroy() { shown = false; }
    }

    public class InterstitialAd
    {
        bool loaded;

        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request) { loaded = true; }

        public bool IsLoaded() { return loaded; }

        public void Show() { loaded = false; }

        public void Destroy() { }
    }
}
