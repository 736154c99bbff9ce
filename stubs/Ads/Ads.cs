// Stand-ins for the rewarded-ad and banner services (AdColony, Vungle, Unity Ads, AdMob): an ad is
// always available; showing one completes and reports on the next frame. A test may set the next
// Unity ad's result (watched to the end or skipped); nothing else does. AdMob's banner and
// interstitial are only declared by the game: none is made, so none is ever loaded.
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

    public static void Configure(string appVersion, string appId, params string[] zoneIds) { }

    public static bool IsV4VCAvailable(string zoneId) { return true; }

    public static void OfferV4VC(bool popup, string zoneId) { ShowV4VC(popup, zoneId); }

    public static void ShowV4VC(bool popup, string zoneId)
    {
        EngineHost.NextFrame(() =>
        {
            if (OnVideoFinished != null) OnVideoFinished(true);
            if (OnV4VCResult != null) OnV4VCResult(true, "reward", 1);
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

    public static void init(string androidAppId, string iosAppId, string windowsAppId) { }

    public static void onPause() { }

    public static void onResume() { }

    public static void playAdWithOptions(Dictionary<string, object> options)
    {
        AdFinishedEventArgs args = new AdFinishedEventArgs { IsCompletedView = true };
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
    public class BannerView
    {
        public void Hide() { }
    }

    public class InterstitialAd
    {
        public bool IsLoaded() { return false; }

        public void Show() { }
    }
}
