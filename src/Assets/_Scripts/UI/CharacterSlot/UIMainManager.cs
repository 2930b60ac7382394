/*
 * Runs the main menu. It switches among tabbed canvases with fades and keeps the title and shop
 * background music in step with the current tab and the saved sound and music settings. Awake sets
 * the static Instance, resets time scale and shows tab 2 as the starting page. Start then applies
 * the settings saved in PlayerInfo, resumes a game in progress, steers the tutorial and may show
 * an update popup. Other objects call in to show centered messages, block touches, pause or resume
 * music around ads and change scene through FrontUI.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using Percent;
using Random = UnityEngine.Random;

public class UIMainManager : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake on every instance, so the most recently awakened manager is the one
    /// reached.
    /// </summary>
    public static UIMainManager Instance;

    [SerializeField]
    private GameObject touchBlockObj;

    /// <summary>
    /// Invoked at the start of GameStart when a handler is attached.
    /// </summary>
    public Action gameStartAction;

    [SerializeField]
    private CanvasGroup[] mainSceneCanvasGroups;

    [SerializeField]
    private GameObject[] bottomButtonsInActives;

    [SerializeField]
    private GameObject[] bottomButtonsActives;

    /// <summary>
    /// The canvas currently shown; ChangeMain compares the requested tab against it to skip
    /// re-selecting the same page.
    /// </summary>
    CanvasGroup nowSelectedMainSceneCanvas;

    [SerializeField]
    private Transform centerMessagePivot;
    [SerializeField]
    private GameObject centerMessageSrc;

    [SerializeField]
    private GameObject[] cheatObjs;

    [SerializeField]
    private GameObject newUpdatePopup;

    [SerializeField]
    private AudioClip titleAudioClip, shopAudioClip;
    [SerializeField]
    private AudioSource titleAudioSource, shopAudioSource;

    [SerializeField]
    private GameObject bossPopupObj, stagePopupObj;

    [SerializeField]
    private Text mainNameText;

    [SerializeField]
    private GameObject charHeadParticleObj;

    /// <summary>
    /// Time.timeScale is forced to 1 so that time-scaled tweens, such as the canvas fades, run.
    /// Index 2 is the starting tab in both canvas and button arrays. bottomButtonsInActives must be
    /// at least as long as bottomButtonsActives, because one loop indexes both.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        Time.timeScale = 1;

        nowSelectedMainSceneCanvas = mainSceneCanvasGroups[2];
        for (int i = 0; i < mainSceneCanvasGroups.Length; i++)
        {
            if (i == 2)
            {
                mainSceneCanvasGroups[i].gameObject.SetActive(true);
            }
            else mainSceneCanvasGroups[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < bottomButtonsActives.Length; i++)
        {
            if (i == 2)
            {
                bottomButtonsActives[i].SetActive(true);
                bottomButtonsInActives[i].SetActive(false);
            }
            else
            {
                bottomButtonsActives[i].SetActive(false);
                bottomButtonsInActives[i].SetActive(true);
            }
        }
  

        // A fallback source is created only when none is assigned in the inspector; it loops but
        // is not started here.
        if (titleAudioSource == null)
        {
            titleAudioSource = gameObject.AddComponent<AudioSource>();
            titleAudioSource.clip = titleAudioClip;
            titleAudioSource.loop = true;
        }
        if (shopAudioSource == null)
        {
            shopAudioSource = gameObject.AddComponent<AudioSource>();
            shopAudioSource.clip = shopAudioClip;
            shopAudioSource.loop = true;
        }

        // Every cheat object is hidden at startup.
        foreach (var cheat in cheatObjs)
        {
            cheat.SetActive(false);
        }
    }

    // Use this for initialization
    void Start () {
        // A game marked as in progress is restarted at once. Sound and music settings are then
        // reapplied through the same handlers the toggle buttons call.
        if (PlayerInfo.Instance.myData.isGamePlaying)
        {
            GameStart();
        }


        if (PlayerInfo.Instance.myData.isSoundOn)
        {
            SoundOn();
        }
        else
        {
            SoundOff();
        }

        if (PlayerInfo.Instance.myData.isMusicOn)
        {
            MusicOn();
        }
        else
        {
            MusicOff();
        }
        

        // With no tutorial running, the tutorial object is hidden. During the tutorial, the
        // isTutorialGoWeapon flag jumps straight to step 2.
        if (!PlayerInfo.Instance.myData.isTutorialPlaying)
        {
            if (TutorialManager.Instance != null)
            {
                TutorialManager.Instance.gameObject.SetActive(false);
            }
        }
        else
        {
            if (PlayerInfo.Instance.myData.isTutorialGoWeapon)
            {
                if (TutorialManager.Instance)
                    TutorialManager.Instance.OpenTutorialNum(2);
            }
        }

        // Promotion ads are queued only for players who have not removed ads; the privacy window
        // is requested either way.
        if (!PlayerInfo.Instance.myData.isRemoveADS)
        {
            CrossPromotion.addShowAdsToQueue();
        }
        CrossPromotion.showPrivacyWindow();

        var versionCheck = PlayerInfo.Instance.aosVersion;
        Debug.Log("update version: " + versionCheck);
        Debug.Log("Application.version: " + Application.version);
        Debug.Log(versionCheck != "-1");
        Debug.Log(Application.version != versionCheck);
        // An aosVersion of "-1" suppresses the popup. Any other value that differs from
        // Application.version opens it, newer or older, since this is plain string inequality.
        if (versionCheck != "-1" && Application.version != versionCheck)
        {
            newUpdatePopup.SetActive(true);
        }
    }


    /// <summary>
    /// Crossfade over 0.3 s: the title fades to 0 and then pauses, and the shop track starts at
    /// volume 0 if idle and fades to 0.3. DOKill cancels any running fade-out on the shop source,
    /// so its pause-on-complete never fires.
    /// </summary>
    public void OnShopBGM()
    {
        if (PlayerInfo.Instance.myData.isMusicOn)
        {
            titleAudioSource.DOFade(0f, 0.3f).OnComplete(() =>
            {
                titleAudioSource.Pause();
            });
            shopAudioSource.DOKill();
            if (!shopAudioSource.isPlaying)
            {
                shopAudioSource.Play();
                shopAudioSource.volume = 0;
            }
            shopAudioSource.DOFade(0.3f, 0.3f);
        }
    }
    /// <summary>
    /// Mirror of OnShopBGM, except the title source is resumed with UnPause instead of Play.
    /// </summary>
    public void OnTitleBGM()
    {
        if (PlayerInfo.Instance.myData.isMusicOn)
        {
            shopAudioSource.DOFade(0f, 0.3f).OnComplete(() =>
            {
                shopAudioSource.Pause();
            });

            titleAudioSource.DOKill();
            if (!titleAudioSource.isPlaying)
            {
                titleAudioSource.UnPause();
                titleAudioSource.volume = 0;
            }
            titleAudioSource.DOFade(0.3f, 0.3f);
        }
    }




    /// <summary>
    /// The boss popup and the character-head particle are shown alternately; closing restores the
    /// particle.
    /// </summary>
    public void OpenBossPopup()
    {
        AudioManager.Instance.PlaySFX("Click_Electronic_14");
        bossPopupObj.SetActive(true);
        charHeadParticleObj.SetActive(false);
    }
    public void CloseBossPopup()
    {
        AudioManager.Instance.PlaySFX("ui_popup_close");
        bossPopupObj.SetActive(false);
        charHeadParticleObj.SetActive(true);
    }

    /// <summary>
    /// Opening the stage popup at tutorial step 0 advances the tutorial.
    /// </summary>
    public void StageSetActive(bool active)
    {
        if (active)
        {
            if (PlayerInfo.Instance.myData.isTutorialPlaying && TutorialManager.Instance != null && TutorialManager.Instance.num == 0)
            {
                TutorialManager.Instance.NextTutorial();
            }
            charHeadParticleObj.SetActive(false);
            AudioManager.Instance.PlaySFX("Click_Electronic_14");
        }
        else {
            charHeadParticleObj.SetActive(true);
            AudioManager.Instance.PlaySFX("ui_popup_close");
        }
        stagePopupObj.SetActive(active);
    }

    /// <summary>
    /// The per-run coin counter is reset only for a fresh start, not when resuming a game already
    /// marked as playing.
    /// </summary>
    public void GameStart()
    {
        if (gameStartAction != null)
        {
            gameStartAction();
        }
        
        if (!PlayerInfo.Instance.myData.isGamePlaying)
        {
            PlayerInfo.Instance.myData.isGamePlayingCoin = 0;
        }

        FrontUI.Instance.SceneChange(.5f, 2, 0.5f);
    }

    /// <summary>
    /// Sets stage 99 in boss mode before changing scene.
    /// </summary>
    public void GameGoVideo()
    {
        PlayerInfo.Instance.stageSelect = 99;
        PlayerInfo.Instance.myData.selectedStageMode = StageMode.Boss;
        FrontUI.Instance.SceneChange(.2f, 3, 0.2f);
    }


    public void TouchBlockOn()
    {
        if (touchBlockObj)
        {
            touchBlockObj.SetActive(true);
        }
    }
    public void TouchBlockOff()
    {
        if (touchBlockObj)
        {
            touchBlockObj.SetActive(false);
        }
    }

    private int tapCount = 0;
    /// <summary>
    /// Each call counts a tap. From the 20th tap the ruby effect plays, 111 rubies are added and
    /// isGetHidden stops further counting. tapCount is not saved, so it restarts at 0 with each new
    /// manager.
    /// </summary>
    public void Hidden()
    {
        if (PlayerInfo.Instance.myData.isGetHidden) return;

        tapCount++;

        if (tapCount >= 20)
        {
            GetDirection.Instance.SpawnRuby(0);
            PlayerInfo.Instance.myData.isGetHidden = true;
            PlayerInfo.Instance.AddRuby(111, true, 0.9f, 0.6f);
        }
    }


    /// <summary>
    /// Last requested tab, read by MusicUnPause to choose which track resumes. It is stored even
    /// when the tab number is out of range.
    /// </summary>
    private int laseSelectScrollNum = 0;

    /// <summary>
    /// Music, particle and tutorial handling run before the range and same-tab checks, so they
    /// happen even for an out-of-range or already-shown tab.
    /// </summary>
    public void ChangeMain(int num)
    {
        laseSelectScrollNum = num;

        if (num == 4)
        {
            OnShopBGM();

        }
        else
        {
            OnTitleBGM();
        }

        if (num == 2)
        {
            charHeadParticleObj.SetActive(true);
        }
        else
        {
            charHeadParticleObj.SetActive(false);
        }

        
        if (PlayerInfo.Instance.myData.isTutorialPlaying)
        {
            if (num == 1 && TutorialManager.Instance)
            {
                TutorialManager.Instance.RaycastSetActive(false);
                TutorialManager.Instance.SetAlpha(false);
                TutorialManager.Instance.NextTutorial();
            }
        }

        // An out-of-range or already-shown tab stops here, skipping the click sound, fades and
        // button updates.
        if (num >= mainSceneCanvasGroups.Length) return;

        if (nowSelectedMainSceneCanvas == mainSceneCanvasGroups[num]) return;
        AudioManager.PlayButtonClick();

        // The old canvas fades out over 0.3 s and is deactivated when the fade finishes; DOKill
        // first stops any fade-in still running on it.
        if (nowSelectedMainSceneCanvas != null)
        {
            var rect = nowSelectedMainSceneCanvas.GetComponent<RectTransform>();
            nowSelectedMainSceneCanvas.DOKill(false);
            nowSelectedMainSceneCanvas.DOFade(0f, 0.3f).OnComplete(() =>
            {
                rect.gameObject.SetActive(false);
            });
        }

        var nextCanvas = mainSceneCanvasGroups[num];
        nowSelectedMainSceneCanvas = nextCanvas;
        nextCanvas.gameObject.SetActive(true);

        // The new canvas restarts from alpha 0 and fades in over 0.6 s. DOKill cancels a pending
        // fade-out whose completion would otherwise deactivate this canvas mid-fade.
        nextCanvas.DOKill(false);
        nextCanvas.alpha = 0;
        nextCanvas.DOFade(1f, 0.6f);

        nextCanvas.GetComponent<RectTransform>().localScale = Vector3.one;

        for (int i = 0; i < bottomButtonsActives.Length; i++)
        {
            if (i == num)
            {
                bottomButtonsActives[i].SetActive(true);
                bottomButtonsInActives[i].SetActive(false);
            }
            else
            {
                bottomButtonsActives[i].SetActive(false);
                bottomButtonsInActives[i].SetActive(true);
            }
        }

        // Sets the header title for each of the five tabs.
        switch (num)
        {
            case 0:
                mainNameText.text = "状态";
                break;
            case 1:
                mainNameText.text = "武器";
                break;
            case 2:
                mainNameText.text = "主页";
                break;
            case 3:
                mainNameText.text = "英雄";
                break;
            case 4:
                mainNameText.text = "商店";
                break;

        }


        // The status tab opens tutorial step 4 until TutorialStatusOver records it as seen.
        if (num == 0)
        {
            if (!PlayerInfo.Instance.myData.isTutorialStatus)
            {
                if (TutorialManager.Instance)
                    TutorialManager.Instance.OpenTutorialNum(4);
            }
        }
    }


    public void TutorialStatusOver()
    {
        PlayerInfo.Instance.myData.isTutorialStatus = true;
        PlayerInfo.Instance.SaveData();
    }

    /// <summary>
    /// Each call instantiates a new message under the pivot; the prefab must carry a MessageText
    /// component.
    /// </summary>
    public void CenterMessage(string msgText)
    {
        if (centerMessageSrc != null)
        {
            var obj = Instantiate(centerMessageSrc, centerMessagePivot);
            var msg = obj.GetComponent<MessageText>();
            msg.SetText(msgText);
        }
    }

    /// <summary>
    /// Deletes all ObscuredPrefs data, then quits the application.
    /// </summary>
    public void Reset()
    {
        ObscuredPrefs.DeleteAll();
        Application.Quit();
    }

    //setting

    [SerializeField]
    private GameObject pausePopupObj;

    public void SettingSetActive(bool active)
    {
        pausePopupObj.SetActive(active);
    }

    [SerializeField]
    private GameObject soundOn;
    [SerializeField]
    private GameObject soundOff;

    /// <summary>
    /// Skips the click sound on the first SoundOn: the call from Start, or the first toggle by the
    /// user if Start called SoundOff instead.
    /// </summary>
    bool soundFirst = true;

    /// <summary>
    /// The indicators are toggled opposite to their names: turning sound on hides soundOn and shows
    /// soundOff.
    /// </summary>
    public void SoundOn()
    {
        PlayerInfo.Instance.SoundOn();
        if (soundOn)
        {
            soundOn.SetActive(false);
        }

        if (soundOff)
        {
            soundOff.SetActive(true);
        }
        AudioManager.Instance.SFXStart();
        
        if (!soundFirst)
            AudioManager.PlayButtonClick();
        else
            soundFirst = false;
    }

    public void SoundOff()
    {
        PlayerInfo.Instance.SoundOff();
        if (soundOn)
        {
            soundOn.SetActive(true);
        }

        if (soundOff)
        {
            soundOff.SetActive(false);
        }
        AudioManager.Instance.SFXStop();
    }

    [SerializeField]
    private GameObject musicOn;
    [SerializeField]
    private GameObject musicOff;

    /// <summary>
    /// Stops BGMManager's music and starts the title track at volume 0.3, whichever tab is open.
    /// </summary>
    public void MusicOn()
    {
        PlayerInfo.Instance.MusicOn();
        if (musicOn)
        {
            musicOn.SetActive(false);
        }

        if (musicOff)
        {
            musicOff.SetActive(true);
        }
        titleAudioSource.volume = 0.3f;
        titleAudioSource.Play();
        BGMManager.Instance.StopBGM();
        titleAudioSource.Play();
    }

    /// <summary>
    /// Pauses only while music is enabled; MusicUnPause resumes the shop track when the last tab
    /// was 4 and the title track otherwise.
    /// </summary>
    public void MusicPause()
    {
        if (PlayerInfo.Instance.myData.isMusicOn)
        {
            if (titleAudioSource.isPlaying)
                titleAudioSource.Pause();

            if (shopAudioSource.isPlaying)
                shopAudioSource.Pause();
        }
    }

    public void MusicUnPause()
    {
        if (PlayerInfo.Instance.myData.isMusicOn)
        {
            if (laseSelectScrollNum != 4)
                titleAudioSource.UnPause();
            else
                shopAudioSource.UnPause();
        }
    }

    /// <summary>
    /// Stop rather than Pause, so a later MusicOn starts the title track from the beginning.
    /// </summary>
    public void MusicOff()
    {
        PlayerInfo.Instance.MusicOff();
        if (musicOn)
        {
            musicOn.SetActive(true);
        }

        if (musicOff)
        {
            musicOff.SetActive(false);
        }

        if (titleAudioSource.isPlaying)
        {
            titleAudioSource.Stop();
        }
        if (shopAudioSource.isPlaying)
        {
            shopAudioSource.Stop();
        }
    }


    /// <summary>
    /// The Facebook and YouTube addresses come from PlayerInfo.
    /// </summary>
    public void OpenURLFaceBook()
    {
        Application.OpenURL(PlayerInfo.Instance.facebookURL);
    }

    public void OpenURLYoutube()
    {
        Application.OpenURL(PlayerInfo.Instance.youtubeURL);
    }
    public void OpenURLMoreGames()
    {
        Application.OpenURL("https://play.google.com/store/apps/dev?id=YOUR_DEVELOPER_ID");
    }

    public void OpenLeaderBoard()
    {
        SocialPlatformManager.Instance.ShowLeaderBoard();
    }
    public void OpenAchievement()
    {
        SocialPlatformManager.Instance.ShowAchievements();
    }
}
