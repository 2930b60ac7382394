// Stands in for the IronSource ads SDK agent: no fill, so no ad is ever available and a show fails.
using UnityEngine;

public class IronSource
{
    // Off: no fill. Only a test's own call turns it on; then every ad is available and a show plays through.
    public static bool TestFill { get; set; }

    private static IronSource agent;

    public static IronSource Agent
    {
        get
        {
            if (agent == null)
                agent = new IronSource();
            return agent;
        }
    }

    private IronSource()
    {
    }

    public void setUserId(string userId)
    {
        Debug.Log("IronSource: user id " + userId);
    }

    public void init(string appKey, params string[] adUnits)
    {
        Debug.Log("IronSource: init " + appKey + " (" + string.Join(", ", adUnits) + ")");
        // Availability is answered inside init, synchronously, whereas the SDK reports it later
        // from its native callbacks.
        IronSourceEvents.RaiseRewardedVideoAvailabilityChanged(TestFill);
    }

    public void shouldTrackNetworkState(bool track)
    {
    }

    public void validateIntegration()
    {
        Debug.Log("IronSource: integration stand-in, no ad networks");
    }

    public void setAdaptersDebug(bool enabled)
    {
    }

    public bool isRewardedVideoAvailable()
    {
        return TestFill;
    }

    public void showRewardedVideo()
    {
        if (!TestFill)
        {
            Debug.Log("IronSource: no rewarded video to show");
            IronSourceEvents.RaiseRewardedVideoAdShowFailed(new IronSourceError(509, "No ads to show"));
            return;
        }

        Debug.Log("IronSource: showing rewarded video");
        // The whole sequence, from opened to closed, runs inside this call before it returns; with
        // the SDK these events arrive later, while and after the player watches.
        IronSourceEvents.RaiseRewardedVideoAdOpened();
        IronSourceEvents.RaiseRewardedVideoAdStarted();
        IronSourceEvents.RaiseRewardedVideoAdEnded();
        IronSourceEvents.RaiseRewardedVideoAdRewarded(new IronSourcePlacement("DefaultRewardedVideo"));
        IronSourceEvents.RaiseRewardedVideoAdClosed();
    }

    public void loadInterstitial()
    {
        if (TestFill)
            IronSourceEvents.RaiseInterstitialAdReady();
        else
            IronSourceEvents.RaiseInterstitialAdLoadFailed(new IronSourceError(509, "No fill"));
    }

    public bool isInterstitialReady()
    {
        return TestFill;
    }

    public void showInterstitial()
    {
        if (!TestFill)
        {
            Debug.Log("IronSource: no interstitial to show");
            IronSourceEvents.RaiseInterstitialAdShowFailed(new IronSourceError(509, "No ads to show"));
            return;
        }

        Debug.Log("IronSource: showing interstitial");
        IronSourceEvents.RaiseInterstitialAdOpened();
        IronSourceEvents.RaiseInterstitialAdShowSucceeded();
        new GameObject("IronSourceInterstitial").AddComponent<AdScreen>();
    }

    // the ad's screen over the game: the player closes it a frame later, and the game hears Closed then
    private class AdScreen : MonoBehaviour
    {
        private void Update()
        {
            Destroy(gameObject);
            IronSourceEvents.RaiseInterstitialAdClosed();
        }
    }

    public void loadBanner(IronSourceBannerSize size, IronSourceBannerPosition position)
    {
        if (TestFill)
        {
            Debug.Log("IronSource: banner shown at " + position);
            IronSourceEvents.RaiseBannerAdLoaded();
        }
        else
            IronSourceEvents.RaiseBannerAdLoadFailed(new IronSourceError(509, "No fill"));
    }

    public void destroyBanner()
    {
        Debug.Log("IronSource: banner destroyed");
    }

    public void onApplicationPause(bool isPaused)
    {
    }
}
