/*
 * Runs one inventory weapon card. SetWeapon stores the MyInventoryWeapon, and RefreshData shows an
 * upgrade or evolution button for owned weapons or a buy button styled by how the weapon is
 * obtained. Buy, Upgrade, AdsSuccess and EvolutionSuccess change currency, ownership, level or
 * grade on that shared data object and then save through InventoryManager. RefreshInfo draws
 * ownership, grade and equipped state, using PlayerInfo's three equipped weapon ids. The button
 * alternates between Select and UnSelect, which turn the weapon preview on and off through
 * UI_Weapon and WeaponSlotManager.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class WeaponSlot : MonoBehaviour
{
    [SerializeField]
    Color equipColor = Color.white;
    [SerializeField]
    Color haveColor = Color.white;
    [SerializeField]
    Color haveNotColor = Color.white;

    [SerializeField]
    WeaponInfo weaponInfo;

    [SerializeField]
    GameObject equippedObj;
    [SerializeField]
    GameObject buyObj;
    [SerializeField]
    GameObject upgradeObj;
    [SerializeField]
    GameObject evolutionObj;

    [SerializeField]
    Image iconImage;
    [SerializeField]
    Image bgImage;
    [SerializeField]
    Image outLineImage;
    [SerializeField]
    Image buyBtnImage;
    [SerializeField]
    Image equippedImage;

    [SerializeField]
    Image upgradeWhiteImage;
    [SerializeField]
    ParticleSystem upgradeParticle;

    [SerializeField]
    Text upgradePriceText;
    [SerializeField]
    Text buyPriceText;

    [SerializeField]
    Sprite goldIcon;
    [SerializeField]
    Sprite rubyIcon;
    [SerializeField]
    Sprite adsIcon;
    [SerializeField]
    Sprite rubyBtnSprite;
    [SerializeField]
    Sprite normalBtnSprite;

    [SerializeField]
    Color rubyTextColor = Color.white;
    [SerializeField]
    Color goldTextColor = Color.white;

    [SerializeField]
    GameObject haveNotObj;

    Button myButton;

    /// <summary>
    /// Set only through SetWeapon; purchases, upgrades and evolution change this same object and
    /// then save it.
    /// </summary>
    [HideInInspector]
    public MyInventoryWeapon myData { get; private set; }

    private void Awake()
    {
        myButton = GetComponent<Button>();
        // Clicks start on Select; Select and UnSelect swap this listener so the button alternates
        // between preview on and off.
        myButton.onClick.AddListener(Select);

        if (upgradePriceText)
            upgradePriceText.font = LanguageManager.instance.getLanguageFont();
        if (buyPriceText)
            buyPriceText.font = LanguageManager.instance.getLanguageFont();
    }

    public void SetWeapon(MyInventoryWeapon data)
    {
        myData = data;
        RefreshData();
    }

    public void RefreshData()
    {
        if (myData.IsHave)
        {
            buyObj.SetActive(false);
            
            bool canEvolution = false;

            // Evolution is offered once the level reaches the threshold for the grade:
            // FirstEvolutionLevel for FIRST, SecondEvolutionLevel for SECOND; any other grade,
            // including THIRD, shows the upgrade button.
            switch (myData.grade)
            {
                case (int)EGrade.FIRST:
                    if (myData.level >= ConstValue.FirstEvolutionLevel && myData.grade == (int)EGrade.FIRST)
                    {
                        canEvolution = true;
                    }
                    break;
                case (int)EGrade.SECOND:
                    if (myData.level >= ConstValue.SecondEvolutionLevel && myData.grade == (int)EGrade.SECOND)
                    {
                        canEvolution = true;
                    }
                    break;
            }

            if (canEvolution)
            {
                evolutionObj.SetActive(true);
                upgradeObj.SetActive(false);
            }
            else
            {
                evolutionObj.SetActive(false);
                upgradeObj.SetActive(true);
            }


            // Owned weapons show the gold upgrade price with gold styling on the button.
            upgradePriceText.text = myData.upgradePrice.ToString("N0");
            iconImage.sprite = goldIcon;

            buyBtnImage.sprite = normalBtnSprite;
            buyPriceText.color = goldTextColor;

        }
        else
        {
            evolutionObj.SetActive(false);
            upgradeObj.SetActive(false);
            buyObj.SetActive(true);
            evolutionObj.SetActive(false);
            iconImage.color = Color.white;

            // For unowned weapons, the buy button's icon, text and colours follow how the weapon
            // is obtained.
            switch (myData.baseData.weaponGetType)
            {
                case EGetType.ADS:
                    iconImage.sprite = adsIcon;
                    // For ads, price counts the required views; for example, price 3 with 1
                    // watched shows 2 LEFT.
                    buyPriceText.text = (myData.baseData.price - myData.adsWatchedCount).ToString() + " LEFT";
                    iconImage.color = Color.white;
                    buyBtnImage.sprite = normalBtnSprite;
                    buyPriceText.color = Color.white;
                    break;
                case EGetType.GOLD:
                    iconImage.sprite = goldIcon;
                    buyPriceText.text = myData.baseData.price.ToString("N0");
                    buyBtnImage.sprite = normalBtnSprite;
                    buyPriceText.color = goldTextColor;
                    break;
                case EGetType.RUBY:
                    iconImage.sprite = rubyIcon;
                    buyPriceText.text = myData.baseData.price.ToString("N0");
                    buyBtnImage.sprite = rubyBtnSprite;
                    buyPriceText.color = rubyTextColor;
                    break;
            }

        }
        weaponInfo.SetWeaponData(myData);
    }
    
    public void Buy()
    {
        // Gold and ruby purchases check the balance against the price, deduct it with a negative
        // Add call and mark the weapon owned; a short balance only shows a message. Ads go through
        // ShowADS and finish in AdsSuccess.
        switch (myData.baseData.weaponGetType)
        {
            case EGetType.ADS:
                ShowADS();
                break;
            case EGetType.GOLD:
                {
                    if(myData.baseData.price <= (int)PlayerInfo.Instance.myData.coin)
                    {
                        Debug.Log(myData.baseData.id + " 구매함");
                        PlayerInfo.Instance.AddCoin(-myData.baseData.price, true);
                        myData.IsHave = true;
                        AudioManager.Instance.PlaySFX("ui_payment_cost");
                        if (GoogleAnalyticsV3.instance)
                            GoogleAnalyticsV3.instance.LogEvent("골드소비", "무기", myData.baseData.id.ToString(), 1);
                    }
                    else
                    {
                        UIMainManager.Instance.CenterMessage(LanguageManager.instance.translate("notenoughmoney"));
                    }
                }
                break;
            case EGetType.RUBY:
                {
                    if (myData.baseData.price <= (int)PlayerInfo.Instance.myData.ruby)
                    {
                        Debug.Log(myData.baseData.id + " 구매함");
                        PlayerInfo.Instance.AddRuby(-myData.baseData.price, true);
                        myData.IsHave = true;
                        AudioManager.Instance.PlaySFX("ui_payment_cost");
                        if (GoogleAnalyticsV3.instance)
                            GoogleAnalyticsV3.instance.LogEvent("루비소비", "무기", myData.baseData.id.ToString(), 1);
                    }
                    else
                    {
                        UIMainManager.Instance.CenterMessage(LanguageManager.instance.translate("notenoughruby"));
                    }
                }
                break;
        }
        // The card is refreshed and the inventory saved on every path, including a failed
        // purchase.
        RefreshData();
        RefreshInfo();
        InventoryManager.Instance.SaveData();
    }

    public void Upgrade()
    {
        // Upgrades cost gold only; for example, an upgradePrice of 1,000 with 999 coins shows the
        // not-enough message and changes nothing.
        if (myData.upgradePrice <= (int)PlayerInfo.Instance.myData.coin)
        {
            PlayerInfo.Instance.AddCoin(-myData.upgradePrice, true);
            ++myData.level;
            // Saving and refreshing after the level rises shows the new level's data, and the
            // equipped slots are refreshed as well.
            InventoryManager.Instance.SaveData();
            RefreshData();

            UI_Weapon.Instance.EquippedWeaponSlotRefresh();

            // Killing the running tween before resetting to opaque white restarts the flash when
            // upgrades come faster than its 1.2-second fade.
            upgradeWhiteImage.DOKill();
            upgradeWhiteImage.color = Color.white;
            upgradeWhiteImage.DOColor(new Color(1, 1, 1, 0), 1.2f);
            upgradeParticle.Emit(200);
            AudioManager.Instance.PlaySFX("ui_upgrade");
        }
        else
        {
            UIMainManager.Instance.CenterMessage(LanguageManager.instance.translate("notenoughmoney"));
        }
    }

    void ShowADS()
    {
        UIMainManager.Instance.MusicPause();
        // AdsSuccess is passed as the callback for the rewarded video; it resumes the music paused
        // here.
        ADManager.Instance.ShowRewardedVideo(AdsSuccess);
    }

    void AdsSuccess()
    {
        UIMainManager.Instance.MusicUnPause();
        AudioManager.PlayButtonClick();
        // Each completed ad counts as one view, and ownership is granted once the views reach the
        // price.
        ++myData.adsWatchedCount;

        if (myData.adsWatchedCount >= myData.baseData.price)
        {
            myData.IsHave = true;
        }
        RefreshData();
        RefreshInfo();
        InventoryManager.Instance.SaveData();
        if (GoogleAnalyticsV3.instance)
            GoogleAnalyticsV3.instance.LogEvent("광고", "무기", myData.baseData.id.ToString(), 1);
    }

    public void OpenEvolutionPopup()
    {
        AudioManager.PlayButtonClick();
        UI_Weapon.Instance.OpenEvolutionPopup(EvolutionSuccess, myData);
    }

    /// <summary>
    /// Evolution spends 50 rubies to go from FIRST to SECOND, or 150 to go from SECOND to THIRD,
    /// then adds one level; other grades only get the level increase.
    /// </summary>
    void EvolutionSuccess()
    {
        if (myData.grade == (int)EGrade.FIRST)
        {
            PlayerInfo.Instance.AddRuby(-50, true);
            myData.grade = (int)EGrade.SECOND;
        }
        else if (myData.grade == (int)EGrade.SECOND)
        {
            PlayerInfo.Instance.AddRuby(-150, true);
            myData.grade = (int)EGrade.THIRD;
        }
        myData.level++;
        InventoryManager.Instance.SaveData();
    }

    /// <summary>
    /// Swapping the listener makes the next click call UnSelect, and WeaponSlotManager is told
    /// which slot is previewing.
    /// </summary>
    public void Select()
    {
        myButton.onClick.RemoveAllListeners();
        myButton.onClick.AddListener(UnSelect);
        UI_Weapon.Instance.Preview(myData.baseData.id);
        AudioManager.Instance.PlaySFX("ui_preview_on");
        WeaponSlotManager.Instance.PreviewModeOn(this);
    }

    public void UnSelect()
    {
        myButton.onClick.RemoveAllListeners();
        myButton.onClick.AddListener(Select);
        UI_Weapon.Instance.PreviewOff();
        AudioManager.Instance.PlaySFX("ui_preview_off");
        WeaponSlotManager.Instance.PreviewModeOff();
    }

    public void RefreshInfo()
    {
        weaponInfo.Refresh();
        bool equip = false;

        // The weapon counts as equipped if its id matches any of the player's three equipped
        // weapon slots.
        if (PlayerInfo.Instance.myData.myFirstWeapon == myData.baseData.id)
        {
            equip = true;
        }
        else if (PlayerInfo.Instance.myData.mySecondWeapon == myData.baseData.id)
        {
            equip = true;
        }
        else if (PlayerInfo.Instance.myData.myThirdWeapon == myData.baseData.id)
        {
            equip = true;
        }

        if (myData.IsHave)
        {
            // haveColor is a fallback that the grade colour replaces for FIRST, SECOND and THIRD.
            outLineImage.color = haveColor;

            switch (myData.grade)
            {
                case (int)EGrade.FIRST:
                    outLineImage.color = ConstValue.FirstGradeColor;
                    break;
                case (int)EGrade.SECOND:
                    outLineImage.color = ConstValue.SecondGradeColor;
                    break;
                case (int)EGrade.THIRD:
                    outLineImage.color = ConstValue.ThirdGradeColor;
                    break;
            }

            if (haveNotObj)
            {
                haveNotObj.SetActive(false);
            }
        }
        else
        {
            outLineImage.color = haveNotColor;
            if (haveNotObj)
            {
                haveNotObj.SetActive(true);
            }
        }

        if (equip)
        {
            equippedObj.SetActive(true);
            // The equipped marker takes the outline colour but keeps its own alpha, and it hides
            // the not-owned overlay.
            Color color = outLineImage.color;
            color.a = equippedImage.color.a;
            equippedImage.color = color;
            if (haveNotObj)
            {
                haveNotObj.SetActive(false);
            }
        }
        else
        {
            equippedObj.SetActive(false);
        }
    }
}
