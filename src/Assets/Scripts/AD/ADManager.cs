/*
 * Wraps the IronSource ads SDK in a singleton that survives scene loads. Awake keeps the first
 * instance and attaches the tracker, Start initialises the SDK and subscribes to its ad events,
 * and public methods let game code show interstitials, rewarded videos and banners. The saved
 * remove-ads flag decides which ad units are initialised and gates interstitials and banners,
 * while rewarded video stays available either way. Background music is muted through BGMManager
 * before an ad shows and set back to 0.2 when the ad closes, fails or the reward wait ends. The
 * reward callback is held in one UnityEvent and fired from a coroutine once the SDK's rewarded
 * event has set a flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class ADManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first ADManager to wake; later copies destroy themselves, so this keeps pointing
    /// at the surviving object.
    /// </summary>
    public static ADManager Instance;

    /// <summary>
    /// Read by the banner coroutine: true makes it load a banner and false makes it destroy one,
    /// but only while the in-game scene is loaded.
    /// </summary>
    private bool isShowBanner = false;

    private Percent.Event.PercentTracker tracker;

    private enum BannerState { SHOW, HIDE }

    /// <summary>
    /// Build index of the scene where banners may show. It is compared with currentSceneIndex,
    /// which stays -1 until the first sceneLoaded callback fires.
    /// </summary>
    private int inGameSceneIndex = 2;
    private int currentSceneIndex = -1;

    /// <summary>
    /// Local record of whether a banner is up, so the coroutine calls loadBanner or destroyBanner
    /// only on a change and not on every tick.
    /// </summary>
    private BannerState bannerState = BannerState.HIDE;

    private const string AndroidID = "YOUR_ANDROID_APP_KEY";
    private const string IosID = "YOUR_IOS_APP_KEY";

    private bool isRewardVideoEnd = false;
    private bool isRewardVideoClose = false;
    /// <summary>
    /// Set by the SDK's rewarded event and polled by WaitRewardSuccess, which clears it after
    /// paying out.
    /// </summary>
    private bool rewardVideoSuccess = false;

    /// <summary>
    /// Holds one listener at a time, because ShowRewardedVideo clears it before adding the caller's
    /// action.
    /// </summary>
    private UnityEngine.Events.UnityEvent onReward = new UnityEngine.Events.UnityEvent();

    private float prevBgmVolume = 1f;

    private void Awake()
    {
        // The first instance is kept across scene loads and gets the tracker; any later copy is
        // destroyed.
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);

            tracker = gameObject.AddComponent<Percent.Event.PercentTracker>();
        }
        else Destroy(gameObject);
    }
    void Start()
    {
        InitAD();
    }

    /// <summary>
    /// Sets the user id before init and initialises with the Android key. When ads are removed,
    /// only rewarded video is initialised and only its events are subscribed, so interstitial
    /// events never reach this class. It subscribes to sceneLoaded at the end, so calling it a
    /// second time would add every handler twice.
    /// </summary>
    public void InitAD()
    {
        IronSource.Agent.setUserId(SystemInfo.deviceUniqueIdentifier);

        if (!IsNoAds())
        {
            IronSource.Agent.init(AndroidID, IronSourceAdUnits.REWARDED_VIDEO , IronSourceAdUnits.BANNER, IronSourceAdUnits.INTERSTITIAL);
        }
        else
            IronSource.Agent.init(AndroidID, IronSourceAdUnits.REWARDED_VIDEO);

        IronSource.Agent.shouldTrackNetworkState(true);

        /** IronSource Pre Integration Validation **/
        IronSource.Agent.validateIntegration();

        IronSource.Agent.setAdaptersDebug(false);


        if (!IsNoAds())
        {
            InitRewardedVideo();
            InitInterstitial();
        }
        else
            InitRewardedVideo();

        // Keeps currentSceneIndex current for the banner coroutine.
        SceneManager.sceneLoaded += OnLevelWasLoaded_V_5_4_0;
    }
    
    #region ironsource
    #region Banner
    /// <summary>
    /// Subscribes the banner handlers; banners themselves are loaded by ShowBanner or by the banner
    /// coroutine.
    /// </summary>
    private void InitBanner()
    {
        IronSourceEvents.onBannerAdLoadedEvent += BannerAdLoadedEvent;
        IronSourceEvents.onBannerAdLoadFailedEvent += BannerAdLoadFailedEvent;
        IronSourceEvents.onBannerAdClickedEvent += BannerAdClickedEvent;
        IronSourceEvents.onBannerAdScreenPresentedEvent += BannerAdScreenPresentedEvent;
        IronSourceEvents.onBannerAdScreenDismissedEvent += BannerAdScreenDismissedEvent;
        IronSourceEvents.onBannerAdLeftApplicationEvent += BannerAdLeftApplicationEvent;
    }
    #endregion

    #region interstitial
    /// <summary>
    /// Requests the first interstitial right after subscribing, so one may be ready by the time
    /// ShowInterstitialAd runs; later loads come from the closed handler.
    /// </summary>
    private void InitInterstitial()
    {
        IronSourceEvents.onInterstitialAdReadyEvent += InterstitialAdReadyEvent;
        IronSourceEvents.onInterstitialAdLoadFailedEvent += InterstitialAdLoadFailedEvent;
        IronSourceEvents.onInterstitialAdShowSucceededEvent += InterstitialAdShowSucceededEvent;
        IronSourceEvents.onInterstitialAdShowFailedEvent += InterstitialAdShowFailedEvent;
        IronSourceEvents.onInterstitialAdClickedEvent += InterstitialAdClickedEvent;
        IronSourceEvents.onInterstitialAdOpenedEvent += InterstitialAdOpenedEvent;
        IronSourceEvents.onInterstitialAdClosedEvent += InterstitialAdClosedEvent;

        IronSource.Agent.loadInterstitial();
    }

    #endregion

    #region rewardedVideo
    private void InitRewardedVideo()
    {
        IronSourceEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
        IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += RewardedVideoAvailabilityChangedEvent;
        IronSourceEvents.onRewardedVideoAdStartedEvent += RewardedVideoAdStartedEvent;
        IronSourceEvents.onRewardedVideoAdEndedEvent += RewardedVideoAdEndedEvent;
        IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
        IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedVideoAdShowFailedEvent;
    }
    #endregion
    #endregion

    #region InterstitialAd
    /// <summary>
    /// Shows an ad only when the SDK has an interstitial ready and the cross-promotion check allows
    /// it, and then reports the show to that check. If none is ready but showing is allowed, it
    /// requests a load and shows only if the SDK reports ready straight after. If showing is not
    /// allowed, it only requests a load for later.
    /// </summary>
    public void ShowInterstitialAd()
    {
        if (IsNoAds())
            return;

        if (IronSource.Agent.isInterstitialReady() && Percent.CrossPromotion.isInterstitialShowable())
        {
            IronSource.Agent.showInterstitial();
            Percent.CrossPromotion.reportShowInterstitial();
            BGMManager.Instance.masterVolume = 0f;
        }
        else if (!IronSource.Agent.isInterstitialReady() && Percent.CrossPromotion.isInterstitialShowable())
        {
            IronSource.Agent.loadInterstitial();
            if (IronSource.Agent.isInterstitialReady())
            {
                BGMManager.Instance.masterVolume = 0f;
                IronSource.Agent.showInterstitial();
                Percent.CrossPromotion.reportShowInterstitial();
            }
        }
        else
        {
            IronSource.Agent.loadInterstitial();
        }
    }

    #endregion

    #region BannerAd

    private void startBannerCoroutine()
    {
        StartCoroutine(setStatusOfBanner());
    }

    /// <summary>
    /// Polls every 1.5 seconds for the object's lifetime. In the in-game scene it moves the banner
    /// toward isShowBanner; in any other scene it destroys a shown banner. For example, leaving
    /// scene 2 with bannerState SHOW destroys the banner on the next tick and sets HIDE. The
    /// remove-ads flag is read once at start.
    /// </summary>
    IEnumerator setStatusOfBanner()
    {
        if (IsNoAds())
            yield break;

        // One WaitForSeconds is reused across ticks instead of being allocated on each loop.
        WaitForSeconds wait = new WaitForSeconds(1.5f);
        while(true)
        {
            Debug.Log("banner routine");
            if (currentSceneIndex.Equals(inGameSceneIndex))
            {
                if (isShowBanner && bannerState.Equals(BannerState.HIDE))
                {
                    IronSource.Agent.loadBanner(IronSourceBannerSize.BANNER, IronSourceBannerPosition.BOTTOM);
                    bannerState = BannerState.SHOW;
                    Debug.Log("banner show");
                }
                else if (!isShowBanner && bannerState.Equals(BannerState.SHOW))
                {
                    IronSource.Agent.destroyBanner();
                    bannerState = BannerState.HIDE;
                    Debug.Log("banner hide");
                }
            }
            else if (bannerState.Equals(BannerState.SHOW))
            {
                IronSource.Agent.destroyBanner();
                bannerState = BannerState.HIDE;
                Debug.Log("banner hide");
            }
            yield return wait;
        }
    }

    /// <summary>
    /// Loads a bottom banner directly without touching bannerState, so the coroutine does not track
    /// banners shown this way.
    /// </summary>
    public void ShowBanner()
    {
        if (IsNoAds())
            return;
        Debug.Log("Request Banner");
        IronSource.Agent.loadBanner(IronSourceBannerSize.BANNER, IronSourceBannerPosition.BOTTOM);
    }

    /// <summary>
    /// Destroys whatever banner is showing, whatever the remove-ads flag or bannerState.
    /// </summary>
    public void HideBanner()
    {
        Debug.Log("Destroy Banner");
        IronSource.Agent.destroyBanner();
    }

    #endregion
    
    /// <summary>
    /// Subscribed to SceneManager.sceneLoaded in InitAD; it records the build index of each newly
    /// loaded scene.
    /// </summary>
    private void OnLevelWasLoaded_V_5_4_0(Scene scene, LoadSceneMode mode)
    {
        currentSceneIndex = scene.buildIndex;
    }

    /// <summary>
    /// Replaces any earlier reward action with this one, mutes the music, then shows the ad. If the
    /// SDK reports no video available, it sets the user id, runs init again for rewarded video and
    /// calls show straight away. The action runs later from WaitRewardSuccess, not here.
    /// </summary>
    public void ShowRewardedVideo(UnityEngine.Events.UnityAction onReward)
    {
        BGMManager.Instance.masterVolume = 0f;
        this.onReward.RemoveAllListeners();
        this.onReward.AddListener(onReward);

        if (IronSource.Agent.isRewardedVideoAvailable())
            IronSource.Agent.showRewardedVideo();
        else
        {
            IronSource.Agent.setUserId(SystemInfo.deviceUniqueIdentifier);
            IronSource.Agent.init(AndroidID, IronSourceAdUnits.REWARDED_VIDEO);
            IronSource.Agent.showRewardedVideo();
        }
    }
    /// <summary>
    /// Reads the saved flag on every call, so a change to it affects later interstitial and banner
    /// calls without another init.
    /// </summary>
    public bool IsNoAds()
    {
        return PlayerInfo.Instance.myData.isRemoveADS;
    }

    #region InterstitialAd Event
    void InterstitialAdLoadFailedEvent(IronSourceError error)
    {

    }
    void InterstitialAdShowSucceededEvent()
    {

    }
    /// <summary>
    /// Puts the music back at 0.2, the level every ad path returns to.
    /// </summary>
    void InterstitialAdShowFailedEvent(IronSourceError error)
    {
        Debug.Log(error);
        BGMManager.Instance.masterVolume = 0.2f;
    }
    void InterstitialAdClickedEvent()
    {

    }
    /// <summary>
    /// Requests the next interstitial as soon as one closes.
    /// </summary>
    void InterstitialAdClosedEvent()
    {
        IronSource.Agent.loadInterstitial();
        BGMManager.Instance.masterVolume = 0.2f;
    }
    void InterstitialAdReadyEvent()
    {

    }
    /// <summary>
    /// Counts the interstitial on the tracker when it opens, not when it closes.
    /// </summary>
    void InterstitialAdOpenedEvent()
    {
        tracker.triggerSeeAdsInterstitial();
    }
    #endregion
    
    #region BannerAd Event
    void BannerAdLoadedEvent()
    {
    }
    void BannerAdLoadFailedEvent(IronSourceError error)
    {
        Debug.Log(error);
    }
    void BannerAdClickedEvent()
    {
    }
    void BannerAdScreenPresentedEvent()
    {
    }
    void BannerAdScreenDismissedEvent()
    {
    }
    void BannerAdLeftApplicationEvent()
    {
    }
    #endregion

    #region RewardedVideo Event
    void RewardedVideoAdRewardedEvent(IronSourcePlacement placement)
    {
        Debug.Log("RewardedVideoAdRewardedEvent: " + placement.getPlacementName());

        rewardVideoSuccess = true;
    }

    void RewardedVideoAdOpenedEvent()
    {
        Debug.Log("RewardedVideoAdOpenedEvent");
    }
    /// <summary>
    /// Payout is left to WaitRewardSuccess, so the reward action runs only once the rewarded event
    /// has set the flag, whichever of the two events arrives first.
    /// </summary>
    void RewardedVideoAdClosedEvent()
    {
        Debug.Log("RewardedVideoAdClosedEvent");

        StartCoroutine(WaitRewardSuccess());
    }

    /// <summary>
    /// Polls rewardVideoSuccess every frame for up to 6 seconds of summed Time.deltaTime. If the
    /// flag turns true, the music returns to 0.2, the stored action runs, the tracker counts a
    /// reward and the flag is cleared. If 6 seconds pass first, only the music is restored. At 60
    /// fps that is about 360 frames. Scaled time is used, so the timeout does not advance while
    /// Time.timeScale is 0.
    /// </summary>
    IEnumerator WaitRewardSuccess()
    {
        float totaltime = 0;

        while(true)
        {
            totaltime += Time.deltaTime;
            if(totaltime >= 6f)
            {
                BGMManager.Instance.masterVolume = 0.2f;
                yield break;
            }

            if (rewardVideoSuccess)
                break;

            yield return null;
        }

        BGMManager.Instance.masterVolume = 0.2f;
        this.onReward.Invoke();
        tracker.triggerSeeAdsReward();
        rewardVideoSuccess = false;
    }

    void RewardedVideoAvailabilityChangedEvent(bool available)
    {
        Debug.Log("RewardedVideoAvailabilityChangedEvent: " + available);
    }

    void RewardedVideoAdStartedEvent()
    {
        Debug.Log("RewardedVideoAdStartedEvent");
    }

    void RewardedVideoAdEndedEvent()
    {
        Debug.Log("RewardedVideoAdEndedEvent");
    }

    void RewardedVideoAdShowFailedEvent(IronSourceError error)
    {
        Debug.Log(error);
        BGMManager.Instance.masterVolume = 0.2f;
    }
    #endregion

    /// <summary>
    /// Forwards Unity's pause and resume to the SDK.
    /// </summary>
    private void OnApplicationPause(bool isPaused)
    {
        IronSource.Agent.onApplicationPause(isPaused);
    }
}
