/*
 * Drives the store screen: tab switching with cross-fading panels, gold bought with ruby through a
 * confirmation pop-up, rewarded ads gated by cooldowns, and real-money purchases forwarded to
 * IapManager. OpenPopup fills the shared StorePopup and wires its buy button to BuyGold and then
 * Close. Ad rewards end in AddCoin or AddRuby, which spawn a pickup effect and credit PlayerInfo.
 * SoldOutCheck refreshes the sold-out and package-weapon displays after purchases change player
 * data.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UI_Store : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it refers to whichever store instance woke most recently.
    /// </summary>
    public static UI_Store Instance;

    /// <summary>
    /// Parallel to inActiveButtons: index i holds the highlighted and plain versions of tab i.
    /// OnPanelNum loops over inActiveButtons' length, so this array must be at least as long.
    /// </summary>
    [SerializeField] GameObject[] activeButtons;
    [SerializeField] GameObject[] inActiveButtons;
    [SerializeField] CanvasGroup[] panelGroups;

    [SerializeField] Text ribbonNameText;


    [SerializeField] StorePopup storePopup;
    [SerializeField] Button buyButton;

    private CanvasGroup selectedPanelGroup;

    [SerializeField] private AdsButtonCheck rubyAdsCooltimeCheck;
    [SerializeField] private AdsButtonCheck goldAdsCooltimeCheck;
    [SerializeField] private SoldOutCheck soldOutCheck;
    [SerializeField] private SoldOutCheckPackage soldOutCheckPackage;
    [SerializeField] private CheckPackageWeapon[] checkPackageWeapons;


    private string[] rubyIapId;
    /// <summary>
    /// True only between OnEnable and its first OnPanelNum call, so the automatic opening tab
    /// selection plays no click sound.
    /// </summary>
    private bool isOpen = false;

    [SerializeField] private List<StoreData> goldDataList;

    private void Awake()
    {
        Instance = this;
        rubyIapId = new string[5];
        selectedPanelGroup = panelGroups[0];
    }

    private void OnEnable()
    {
        isOpen = true;
        OnPanelNum(0);
    }

    public void AddCoin(int value)
    {
        GetDirection.Instance.SpawnGold(0f);
        PlayerInfo.Instance.AddCoin(value, true, 0.9f, 0.6f);
    }

    public void AddRuby(int value)
    {
        GetDirection.Instance.SpawnRuby(0f);
        PlayerInfo.Instance.AddRuby(value, true, 0.9f, 0.6f);
    }

    public void BuyGold(int value, int price)
    {
        // A balance equal to the price is enough; for example, 500 ruby buys a 500-ruby item and
        // leaves 0. A short balance shows a translated message and changes nothing.
        if (PlayerInfo.Instance.myData.ruby < price)
        {
            UIMainManager.Instance.CenterMessage(LanguageManager.instance.translate("notenoughruby"));
            return;
        }
        AudioManager.Instance.PlaySFX("ui_payment_cost");
        
        PlayerInfo.Instance.AddRuby(-price, true, 0f, 0.2f);
        AddCoin(value);

        if (GoogleAnalyticsV3.instance)
        {
            GoogleAnalyticsV3.instance.LogEvent("루비소비", "상점", $"골드구매 {value}", 1);
        }
    }

    public void Restore()
    {
        IapManager.Instance.RestoreCheck();
    }

    public void OnPanelNum(int num)
    {
        if(isOpen == false)
        {
            AudioManager.Instance.PlaySFX("Click_Electronic_14");
        }
        else
        {
            isOpen = false;
        }

        // Out-of-range tab indexes are clamped; for example, 7 selects tab 4 (PET) and -1 selects
        // tab 0.
        var realNum = Mathf.Clamp(num, 0, 4);
        for (int i = 0; i < inActiveButtons.Length; i++)
        {
            if (realNum == i)
            {
                inActiveButtons[i].SetActive(false);
                activeButtons[i].SetActive(true);
            }
            else
            {
                inActiveButtons[i].SetActive(true);
                activeButtons[i].SetActive(false);

            }
        }

        switch (realNum)
        {
            case 0: ribbonNameText.text = "RUBY"; break;
            case 1: ribbonNameText.text = "GOLD"; break;
            case 2: ribbonNameText.text = "PACKAGE"; break;
            case 3: ribbonNameText.text = "ETC"; break;
            case 4: ribbonNameText.text = "PET"; break;

        }

        
        if(selectedPanelGroup!= null)
        {
            // Captured in a local because selectedPanelGroup is reassigned below before this
            // fade-out ends, and the callback must hide the old panel, not the new one.
            CanvasGroup prevPanelGroup = selectedPanelGroup;
            selectedPanelGroup.DOKill();
            selectedPanelGroup.DOFade(0f,0.2f).OnComplete(()=> 
            {
                prevPanelGroup.gameObject.SetActive(false);
            }); 
        }

        // Guards against panelGroups having fewer than five entries. In that case the old panel
        // still fades out and selectedPanelGroup keeps pointing at it.
        if (realNum < panelGroups.Length)
        { 
            panelGroups[realNum].gameObject.SetActive(true);
            // When the new tab is the old one, this kills the fade-out started just above, so its
            // OnComplete never deactivates the panel and the panel simply fades in again from 0.
            panelGroups[realNum].DOKill();
            panelGroups[realNum].alpha = 0f;
            selectedPanelGroup = panelGroups[realNum];
            panelGroups[realNum].DOFade(1f, 0.23f).OnComplete(() =>
            {
                selectedPanelGroup = panelGroups[realNum];
            }); 
        }
        
    }

    public void TryRuby(int num)
    {
        IapManager.Instance.BuyRuby(num);
    }

    public void GiveRuby(int index)
    {
        // Ruby granted per pack index. Indexes outside 0–4 grant nothing.
        switch(index)
        {
            case 0: AddRuby(100); break;
            case 1: AddRuby(220); break;
            case 2: AddRuby(760); break;
            case 3: AddRuby(1920); break;
            case 4: AddRuby(4670); break;
        }
    }

    public void OpenPopup(int num)
    {
        storePopup.gameObject.SetActive(true);
        storePopup.SetData(goldDataList[num]);
        buyButton.onClick.RemoveAllListeners();
        // The lambda captures num, so the button charges for the item the pop-up shows. Clearing
        // listeners first stops purchases from earlier pop-ups firing again.
        buyButton.onClick.AddListener(()=> {BuyGold(goldDataList[num].reward, goldDataList[num].price);});
        buyButton.onClick.AddListener(storePopup.Close);
    }


    public void ShowAds(int rewardType)
    {
        var adType = (ERewardType)rewardType;



        // The int is cast to ERewardType, and its name is the cooldown key. An ad is shown only
        // when that key's remaining time reads exactly 00:00; otherwise the call does nothing.
        // Music paused here is resumed only in the success callbacks.
        if (CoolTimeManager.GetLeftCoolTime(adType.ToString()) == "00:00")
        {
            UIMainManager.Instance.MusicPause();

            switch (adType)
            {
                case ERewardType.GOLD:
                    ADManager.Instance.ShowRewardedVideo(AdsSuccessGold);
                    break;

                case ERewardType.RUBY:
                    ADManager.Instance.ShowRewardedVideo(AdsSuccessRuby);
                    break;
            }
        }
    }
    
    private void AdsSuccessGold()
    {
        UIMainManager.Instance.MusicUnPause();
        AddCoin(5000);
        // Starts a 600-second cooldown under the same key ShowAds checks, then refreshes the gold
        // ad button so it reflects the new wait.
        CoolTimeManager.AddCooltimeSecondFromNow(ERewardType.GOLD.ToString(), 10 * 60);
        goldAdsCooltimeCheck.Check();
        // The analytics event is logged only for players without the remove-ads flag, and only
        // when the analytics instance exists.
        if (!PlayerInfo.Instance.myData.isRemoveADS)
        {
            if (GoogleAnalyticsV3.instance)
            {
                GoogleAnalyticsV3.instance.LogEvent("광고", "상점", "골드", 1);
            }
        }
    }
    
    private void AdsSuccessRuby()
    {
        UIMainManager.Instance.MusicUnPause();

        // Grants 15 ruby and follows the same 600-second cooldown and button refresh as the gold
        // ad.
        AddRuby(15);
        CoolTimeManager.AddCooltimeSecondFromNow(ERewardType.RUBY.ToString(), 10 * 60);
        rubyAdsCooltimeCheck.Check();
        if (!PlayerInfo.Instance.myData.isRemoveADS)
        {
            if (GoogleAnalyticsV3.instance)
            {
                GoogleAnalyticsV3.instance.LogEvent("광고", "상점", "루비", 1);
            }
        }
    }

    public void BuyNoads()
    {
        IapManager.Instance.BuyNoADS();
    }

    public void BuyCoinDouble()
    {
        IapManager.Instance.BuyCoinDouble();
    }

    public void BuyPackage(int num)
    {
        IapManager.Instance.BuyPackage(num);
    }

    public void SoldOutCheck()
    {
        Debug.Log("여긷르와?");
        if (soldOutCheck != null)
        {
            soldOutCheck.Check();
        }

        if(soldOutCheckPackage != null)
        {
            soldOutCheckPackage.Check();
        }

        // Null or empty arrays are skipped; otherwise every package-weapon display is refreshed.
        if(checkPackageWeapons != null && checkPackageWeapons.Length > 0)
        {
            foreach(var packageWeapon in checkPackageWeapons)
            {
                packageWeapon.Refresh();
            }
        }
    }
}
