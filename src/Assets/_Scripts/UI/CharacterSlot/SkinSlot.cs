/*
 * Drives one entry in a character-skin list. SetSkinData binds a MyInventoryCharacter and styles
 * the slot by how the skin is obtained (ads, gold or ruby), then Refresh shows the owned or
 * unowned widgets and the equip marker. Buy either spends currency or starts a rewarded video, and
 * AdsSuccess counts watched videos until the count reaches the price. Select equips an owned skin
 * and reports the choice to SkinSlotManager. SetSkinData must run before the other methods, since
 * they all read myData.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinSlot : MonoBehaviour {

    [SerializeField]
    private Image charIconImage;
    [SerializeField]
    private Image iconImage;
    [SerializeField]
    private Image btnImage;

    [SerializeField]
    private Image equipImage;
    [SerializeField]
    private Image dontHaveOutlineImage;

    [SerializeField]
    private Text priceText;
    [SerializeField]
    private Text nameText;

    [SerializeField]
    private GameObject equipObj;
    [SerializeField]
    private GameObject dontHave;
    [SerializeField]
    private GameObject nameTag;
    [SerializeField]
    private GameObject buyBtnObj;

    [SerializeField]
    private Graphic[] colorChageImages;
    [SerializeField]
    private Sprite adsBtnSprite, rubyBtnSprite, goldBtnSprite;

    [SerializeField]
    private Sprite adsIconSprite, rubyIconSprite, goldIconSprite;
    
    [SerializeField]
    private Color adsColor = Color.white, rubyColor = Color.white, goldColor = Color.white;

    [SerializeField]
    private Color adsDontHaveColor = Color.white, rubyDontHaveColor = Color.white, goldDontHaveColor = Color.white;
    
    /// <summary>
    /// Inventory record for this skin. Ownership and the ad count are written straight onto it, so
    /// InventoryManager.SaveData persists them.
    /// </summary>
    private MyInventoryCharacter myData;


    /// <summary>
    /// Ownership for ADS is granted later, in the video callback. GOLD and RUBY check the balance
    /// and subtract the price, passed as a negative amount. Refresh and SaveData run on every path,
    /// including an unaffordable purchase or a video just started.
    /// </summary>
    public void Buy()
    {
        switch (myData.baseData.skinGetType)
        {
            case EGetType.ADS:
                ShowADS();
                break;

            case EGetType.GOLD:
                // A price equal to the balance is enough, e.g. price 500 with 500 coins leaves 0.
                if (myData.baseData.price <= PlayerInfo.Instance.myData.coin)
                {
                    AudioManager.Instance.PlaySFX("ui_payment_cost");
                    PlayerInfo.Instance.AddCoin(-myData.baseData.price, true, 0f, 0.2f);
                    myData.IsHave = true;
                    if (GoogleAnalyticsV3.instance)GoogleAnalyticsV3.instance.LogEvent("골드소비", "캐릭터", myData.baseData.id.ToString(),1);
                }
                else
                {
                    UIMainManager.Instance.CenterMessage(LanguageManager.instance.translate("notenoughmoney"));
                }
                break;

            case EGetType.RUBY:
                if (myData.baseData.price <= PlayerInfo.Instance.myData.ruby)
                {
                    AudioManager.Instance.PlaySFX("ui_payment_cost");
                    PlayerInfo.Instance.AddRuby(-myData.baseData.price, true, 0f, 0.2f);
                    myData.IsHave = true;
                    if (GoogleAnalyticsV3.instance&& GoogleAnalyticsV3.instance)GoogleAnalyticsV3.instance.LogEvent("루비소비", "캐릭터", myData.baseData.id.ToString(), 1);
                }
                else
                {
                    UIMainManager.Instance.CenterMessage(LanguageManager.instance.translate("notenoughruby"));
                }
                break;
        }

        Refresh();
        InventoryManager.Instance.SaveData();
    }

    private void ShowADS()
    {
        // Music is paused here and resumed only in AdsSuccess.
        UIMainManager.Instance.MusicPause();
        ADManager.Instance.ShowRewardedVideo(AdsSuccess);
    }
    
    /// <summary>
    /// For ADS skins the price is the number of videos required. With price 3, the third success
    /// sets adsWatchedCount to 3 and grants the skin.
    /// </summary>
    private void AdsSuccess()
    {
        UIMainManager.Instance.MusicUnPause();
        AudioManager.PlayButtonClick();
        myData.adsWatchedCount++;
        if (myData.adsWatchedCount >= myData.baseData.price)
        {
            myData.IsHave = true;
        }
        Refresh();
        InventoryManager.Instance.SaveData();
        if (GoogleAnalyticsV3.instance)GoogleAnalyticsV3.instance.LogEvent("광고", "캐릭터", myData.baseData.id.ToString(), 1L);
    }


    /// <summary>
    /// An owned skin becomes the player's selected skin, gets the equip marker and triggers
    /// AllCheck on the manager. SkinSlotManager.Select runs whether or not the skin is owned.
    /// </summary>
    public void Select()
    {
        if (myData.IsHave)
        {
            PlayerInfo.Instance.myData.mySelectSkin = myData.baseData.id;
            Selected();
            SkinSlotManager.Instance.AllCheck();
            AudioManager.Instance.PlaySFX("ui_equip");
        }
        SkinSlotManager.Instance.Select(myData);
    }

    /// <summary>
    /// Tints the equip marker with the first colour-changing graphic's colour but keeps the
    /// marker's own alpha; colorChageImages needs at least one entry.
    /// </summary>
    public void Selected()
    {
        Color a = colorChageImages[0].color;
        a.a = equipImage.color.a;
        equipImage.color = a;
        equipObj.SetActive(true);
    }

    public void UnSelect()
    {
        equipObj.SetActive(false);
    }

    /// <summary>
    /// The equip marker is shown only when this skin's id equals the player's saved selection.
    /// </summary>
    public void Refresh()
    {
        if (myData.IsHave)
        {
            dontHave.SetActive(false);
            nameTag.SetActive(true);
            buyBtnObj.SetActive(false);
        }
        else
        {
            dontHave.SetActive(true);
            nameTag.SetActive(false);
            buyBtnObj.SetActive(true);
        }

        switch (myData.baseData.skinGetType)
        {
            case EGetType.ADS:
                // Remaining videos, e.g. price 5 with 2 watched shows "3 LEFT".
                priceText.text = (myData.baseData.price - myData.adsWatchedCount) + " LEFT";
                break;
        }

        if (myData.baseData.id == PlayerInfo.Instance.myData.mySelectSkin)
        {
            Selected();
        }
        else
        {
            UnSelect();
        }
    }

    public void SetSkinData(MyInventoryCharacter charData)
    {
        myData = charData;

        // Each case sets the button sprite, icon, price label and outline colour for its currency,
        // and picks a tint into a.
        Color a = Color.white;
        switch (myData.baseData.skinGetType)
        {
            case EGetType.ADS:
                btnImage.sprite = adsBtnSprite;
                iconImage.sprite = adsIconSprite;
                priceText.text = (myData.baseData.price - myData.adsWatchedCount) + " LEFT";
                dontHaveOutlineImage.color = adsDontHaveColor;
                a = adsColor;
                break;

            case EGetType.GOLD:
                btnImage.sprite = goldBtnSprite;
                iconImage.sprite = goldIconSprite;
                // N0 gives thousands separators and no decimals; in an English culture, 12000
                // becomes 12,000.
                priceText.text = myData.baseData.price.ToString("N0");
                dontHaveOutlineImage.color = goldDontHaveColor;
                a = goldColor;
                break;

            case EGetType.RUBY:
                btnImage.sprite = rubyBtnSprite;
                iconImage.sprite = rubyIconSprite;
                priceText.text = myData.baseData.price.ToString("N0");
                // The ruby outline uses the skin's colour at half brightness with its alpha kept,
                // e.g. (1, 0.6, 0.2) becomes (0.5, 0.3, 0.1).
                Color b = myData.baseData.color;
                b.r *=0.5f;
                b.g *= 0.5f;
                b.b *= 0.5f;
                dontHaveOutlineImage.color = b;
                a = rubyColor;
                break;
        }

        // The skin's own colour is what ends up on colorChageImages, whatever tint the switch
        // picked.
        a = myData.baseData.color;

            // The name field is treated as a translation id. LanguageManager.instance must already
            // be set, and the font is the one it chose in its Awake.
            nameText.font = LanguageManager.instance.getLanguageFont();
            nameText.text = LanguageManager.instance.translate(myData.baseData.name);

        charIconImage.sprite = myData.baseData.icon;

        for (int i = 0; i < colorChageImages.Length; i++)
        {
            colorChageImages[i].color = a;
        }

        Refresh();
    }
}
