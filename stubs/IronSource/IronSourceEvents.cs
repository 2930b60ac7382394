// Stands in for the IronSource SDK's IronSourceEvents: the static events the game subscribes to, raised by the agent.
using System;
using System.Reflection;

public static class IronSourceEvents
{
    public static event Action onRewardedVideoAdOpenedEvent;
    public static event Action onRewardedVideoAdClosedEvent;
    public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static event Action onRewardedVideoAdStartedEvent;
    public static event Action onRewardedVideoAdEndedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;

    public static event Action onInterstitialAdReadyEvent;
    public static event Action<IronSourceError> onInterstitialAdLoadFailedEvent;
    public static event Action onInterstitialAdShowSucceededEvent;
    public static event Action<IronSourceError> onInterstitialAdShowFailedEvent;
#pragma warning disable CS0067 // no one clicks an ad here
    /// <summary>
    /// Never raised in this stub; the SDK raises it when the player clicks an interstitial.
    /// </summary>
    public static event Action onInterstitialAdClickedEvent;
#pragma warning restore CS0067
    public static event Action onInterstitialAdOpenedEvent;
    public static event Action onInterstitialAdClosedEvent;

    public static event Action onBannerAdLoadedEvent;
    public static event Action<IronSourceError> onBannerAdLoadFailedEvent;
#pragma warning disable CS0067 // no one clicks an ad here
    public static event Action onBannerAdClickedEvent;
    public static event Action onBannerAdScreenPresentedEvent;
    public static event Action onBannerAdScreenDismissedEvent;
    public static event Action onBannerAdLeftApplicationEvent;
#pragma warning restore CS0067

    // Engine.Reset: a new start of the game has no listeners
    internal static void Clear()
    {
        // Reflection nulls every non-public static field of the class, and the compiler-made
        // backing field of each event is one of them, so all subscriptions go at once.
        foreach (FieldInfo f in typeof(IronSourceEvents).GetFields(BindingFlags.Static | BindingFlags.NonPublic)) f.SetValue(null, null);
    }

    internal static void RaiseRewardedVideoAdOpened() { onRewardedVideoAdOpenedEvent?.Invoke(); }
    internal static void RaiseRewardedVideoAdClosed() { onRewardedVideoAdClosedEvent?.Invoke(); }
    internal static void RaiseRewardedVideoAvailabilityChanged(bool available) { onRewardedVideoAvailabilityChangedEvent?.Invoke(available); }
    internal static void RaiseRewardedVideoAdStarted() { onRewardedVideoAdStartedEvent?.Invoke(); }
    internal static void RaiseRewardedVideoAdEnded() { onRewardedVideoAdEndedEvent?.Invoke(); }
    internal static void RaiseRewardedVideoAdRewarded(IronSourcePlacement placement) { onRewardedVideoAdRewardedEvent?.Invoke(placement); }
    internal static void RaiseRewardedVideoAdShowFailed(IronSourceError error) { onRewardedVideoAdShowFailedEvent?.Invoke(error); }

    internal static void RaiseInterstitialAdReady() { onInterstitialAdReadyEvent?.Invoke(); }
    internal static void RaiseInterstitialAdLoadFailed(IronSourceError error) { onInterstitialAdLoadFailedEvent?.Invoke(error); }
    internal static void RaiseInterstitialAdShowSucceeded() { onInterstitialAdShowSucceededEvent?.Invoke(); }
    internal static void RaiseInterstitialAdShowFailed(IronSourceError error) { onInterstitialAdShowFailedEvent?.Invoke(error); }
    internal static void RaiseInterstitialAdOpened() { onInterstitialAdOpenedEvent?.Invoke(); }
    internal static void RaiseInterstitialAdClosed() { onInterstitialAdClosedEvent?.Invoke(); }

    internal static void RaiseBannerAdLoaded() { onBannerAdLoadedEvent?.Invoke(); }
    internal static void RaiseBannerAdLoadFailed(IronSourceError error) { onBannerAdLoadFailedEvent?.Invoke(error); }
}
