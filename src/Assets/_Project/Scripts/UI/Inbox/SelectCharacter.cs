/*
 * Runs the character screen: staggered entrance animations, the level upgrade bought with coins,
 * the stat and equipped-weapon display, a zoomed weapon detail view, and highlighting one entry of
 * characterList. RefreshSlots rebuilds every displayed value from PlayerInfo and InventoryManager
 * and also sets price, which Upgrade compares with the player's coins. Opening the weapon detail
 * moves a slot RectTransform under weaponDetailTrans and CloseWeaponDetailInfo moves it back; the
 * two share selectedIndex. Awake sets Instance so other scripts can reach the screen.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SelectCharacter : MonoBehaviour
{
    public static SelectCharacter Instance;

    [SerializeField]
    private CanvasGroup canvasGroup;

    /// <summary>
    /// Index into characterList of the highlighted character; reset to 0 on each enable.
    /// </summary>
    public int selectedCharacterNum { get; private set; }

    [SerializeField]
    private CanvasGroup changeCharListCanvas;

    [SerializeField]
    private RectTransform[] verticalRectTransform;
    [SerializeField]
    private RectTransform[] verticalRectTransform2;

    [SerializeField]
    private CharacterInfo mainSelectedCharacterInfo;

    [SerializeField]
    private WeaponInfo[] mainSelectedWeaponInfo;

    [SerializeField]
    private WeaponInfo mainSelectedWeaponDetailInfo;

    [SerializeField]
    private RectTransform[] weaponSlotTrans;

    [SerializeField]
    private Transform weaponDetailTrans;

    [SerializeField]
    private CanvasGroup weaponDetailCanvasGroup;

    [SerializeField]
    private CharacterInfo[] characterList;

    [SerializeField]
    private GameObject evolutionBtnObj;

    [SerializeField]
    private CanvasGroup evolutionPopupCanvasGroup;

    [SerializeField]
    private Transform evolutionPanelTrans;

    private Transform characterTransParent;

    // ability
    [SerializeField]
    [Header("Ability")]
    private GameObject abilitySrc;

    [SerializeField]
    private Transform abilityGridParent;

    [SerializeField]
    private Text atkText;

    [SerializeField]
    private Text hpText;

    [SerializeField]
    private Text bonusAtkText;

    [SerializeField]
    private Text bonusHpText;

    List<GameObject> abilityObjList = new List<GameObject>();

    [SerializeField]
    [Header("Upgrade")]
    private Text upgradePriceText;

    [SerializeField]
    private ParticleSystem upgradeParticleSystem;

    [SerializeField]
    private Image upgradeWhiteImage;

    int price;

    [SerializeField]
    private Transform panelTrans;

    Vector3 prevAnchorPos;

    int selectedIndex;

    void Awake()
    {
        Instance = this;
        // prevIndex is still 0 here, so this remembers the original parent of characterList[0] for
        // CharacterChangeListCloseAfter.
        characterTransParent = characterList[prevIndex].transform.parent;

        atkText.font = LanguageManager.instance.getLanguageFont();
        hpText.font = LanguageManager.instance.getLanguageFont();
        bonusAtkText.font = LanguageManager.instance.getLanguageFont();
        bonusHpText.font = LanguageManager.instance.getLanguageFont();
        upgradePriceText.font = LanguageManager.instance.getLanguageFont();
    }

    void OnEnable()
    {
        canvasGroup.alpha = 0;
        canvasGroup.DOFade(1, 0.3f);

        float startY = 60f;
        float term = 0f;

        // Each row is pushed 60 units down and slides back up over 0.2 s, one row every 0.1 s; the
        // second group restarts its stagger at 0.
        foreach (var item in verticalRectTransform)
        {
            item.anchoredPosition = item.anchoredPosition + new Vector2(0, -startY);
            item.DOAnchorPosY(startY, 0.2f).SetRelative(true).SetDelay(term);

            term += 0.1f;
        }

        term = 0f;
        foreach (var item in verticalRectTransform2)
        {
            item.anchoredPosition = item.anchoredPosition + new Vector2(0, -startY);
            item.DOAnchorPosY(startY, 0.2f).SetRelative(true).SetDelay(term);

            term += 0.1f;
        }

        changeCharListCanvas.gameObject.SetActive(false);

        selectedCharacterNum = 0;

        int lvl = (int)PlayerInfo.Instance.myData.playerLevel;
        // RefreshSlots at the end of this method computes price again and replaces this value.
        price = lvl * 1000;

        RefreshSlots();
    }

    public void Upgrade()
    {
        // price was set by the last RefreshSlots for the current level, and the coin value is cast
        // to int before the comparison.
        if (price <= (int)PlayerInfo.Instance.myData.coin)
        {
            PlayerInfo.Instance.myData.playerLevel++;
            PlayerInfo.Instance.AddCoin(-price);

            if (!upgradeWhiteImage.gameObject.activeSelf)
            {
                upgradeWhiteImage.gameObject.SetActive(true);
            }
            // Killing earlier tweens lets a quick second upgrade restart the white flash from full
            // opacity instead of fighting the running fade.
            upgradeWhiteImage.DOKill();
            upgradeWhiteImage.color = Color.white;
            upgradeWhiteImage.DOColor(new Color(1, 1, 1, 0), 1f).OnComplete(
                () => upgradeWhiteImage.gameObject.SetActive(false)
            );
            upgradeParticleSystem.Emit(100);
            // Recomputes price for the new level and redraws stats and weapons.
            RefreshSlots();
            AudioManager.Instance.PlaySFX("ui_upgrade");

            if (GoogleAnalyticsV3.instance)
            {
                GoogleAnalyticsV3.instance.LogEvent("골드소비", "캐릭터", "Lv. " + PlayerInfo.Instance.myData.playerLevel, 1);
            }
        }
        else
        {
            UIMainManager.Instance.CenterMessage(LanguageManager.instance.translate("notenoughmoney"));

        }
    }

    public void RefreshSlots()
    {
        //사용중인 캐릭터 기준
        MyInventoryCharacter data
            = InventoryManager.Instance.GetInventoryCharacterData(PlayerInfo.Instance.myData.mySelectSkin);

        //업그레이드 비용 & 텍스트 갱신
        int lvl = (int)PlayerInfo.Instance.myData.playerLevel;
        // Price compounds by 12% per level from 1000 and is truncated: level 0 gives 1000, level 1
        // gives 1120, level 2 gives 1254 (from 1254.4).
        float multiplyer = 0.12f;
        float price0 = 1000f;
        for (int i = 0; i < lvl; i++)
        {
            price0 = price0 + (price0 * multiplyer);
        }
        price = (int)price0;
        upgradePriceText.text = price.ToString("N0");


        //이전 능력치 목록 삭제 
        foreach (var item in abilityObjList)
        {
            GameObject.Destroy(item);
        }
        //List new
        abilityObjList.Clear();

        int basehp = PlayerInfo.Instance.myData.HEALTH;
        string prevhpstr = string.Empty;
        string prevattackstr = string.Empty;

        int prevAttack = 0;
        int prevHp = 0;

        // With prevAttack and prevHp at 0, attack shows plain ATK, HP shows HEALTH unchanged, and
        // both bonus labels are empty.
        float bonusHpRatio = prevHp / 100f;

        atkText.text = (PlayerInfo.Instance.myData.ATK + prevAttack).ToString("N0");
        hpText.text = (basehp + (int)(basehp * bonusHpRatio)).ToString("N0");

        bonusAtkText.text = prevattackstr;
        bonusHpText.text = prevhpstr;

        //무기
        mainSelectedWeaponInfo[0].SetWeaponData(
            InventoryManager.Instance.GetInventoryWeaponData(PlayerInfo.Instance.myData.myFirstWeapon));
        // The first, second and third equipped weapons go to slots 0, 1 and 2, the same mapping
        // OpenWeaponDetailInfo uses.
        mainSelectedWeaponInfo[1].SetWeaponData(
            InventoryManager.Instance.GetInventoryWeaponData(PlayerInfo.Instance.myData.mySecondWeapon));
        mainSelectedWeaponInfo[2].SetWeaponData(
            InventoryManager.Instance.GetInventoryWeaponData(PlayerInfo.Instance.myData.myThirdWeapon));

        mainSelectedCharacterInfo.SetCharacterInfo(
            InventoryManager.Instance.GetInventoryCharacterData(PlayerInfo.Instance.myData.mySelectSkin));
    }

    public void OpenWeaponDetailInfo(int index)
    {
        AudioManager.Instance.PlaySFX("Click_Electronic_06");

        EWeapon weapontype = EWeapon.NONE;
        // Indexes outside 0 to 2 leave weapontype at NONE and therefore show the equip-weapon
        // message.
        switch (index)
        {
            case 0:
                weapontype = PlayerInfo.Instance.myData.myFirstWeapon;
                break;
            case 1:

                weapontype = PlayerInfo.Instance.myData.mySecondWeapon;
                break;
            case 2:

                weapontype = PlayerInfo.Instance.myData.myThirdWeapon;
                break;
            default:
                break;
        }

        if (weapontype == EWeapon.NONE)
        {
            UIMainManager.Instance.CenterMessage(LanguageManager.instance.translate("equipweapon"));
            return;
        }

        // Only one detail view can be open; while it is active, further taps are ignored.
        if (weaponDetailCanvasGroup.gameObject.activeSelf)
        {
            return;
        }

        selectedIndex = index;

        mainSelectedWeaponDetailInfo.SetWeaponData(
            mainSelectedWeaponInfo[index].myData);
        // The slot is reparented under the detail panel, flown to a fixed position and scaled to
        // 1.42 while the panel fades in over 0.3 s.
        prevAnchorPos = weaponSlotTrans[selectedIndex].anchoredPosition3D;
        weaponSlotTrans[selectedIndex].SetParent(weaponDetailTrans);
        weaponSlotTrans[selectedIndex].DOAnchorPos(new Vector3(-387, 216, 0), 0.3f);

        weaponDetailCanvasGroup.gameObject.SetActive(true);
        weaponDetailCanvasGroup.alpha = 0f;
        weaponDetailCanvasGroup.DOFade(1, 0.3f);

        weaponSlotTrans[selectedIndex].DOScale(1.42f, 0.4f);
    }

    public void CloseWeaponDetailInfo()
    {
        // Returns the slot to its weapon card's transform and tweens it to that parent's origin at
        // scale 1. DOKill first stops any opening tween still running on it.
        weaponSlotTrans[selectedIndex].SetParent(mainSelectedWeaponInfo[selectedIndex].transform);

        weaponSlotTrans[selectedIndex].DOKill();

        weaponSlotTrans[selectedIndex].DOScale(1, 0.3f);
        weaponSlotTrans[selectedIndex].DOAnchorPos(Vector3.zero, 0.3f);

        weaponDetailCanvasGroup.DOFade(0, 0.2f).OnComplete(
            () => weaponDetailCanvasGroup.gameObject.SetActive(false)
            );
    }

    int prevIndex;

    public void CharacterChangeListOpen(int index)
    {
        // Indexes past the end of characterList are ignored, as is choosing the character already
        // shown in mainSelectedCharacterInfo, compared by reference.
        if (characterList.Length <= index)
        {
            return;
        }

        if (characterList[index].myData == mainSelectedCharacterInfo.myData)
        {
            return;
        }

        // Finds the currently shown character by baseData.id and dims it: scale 0.9, the colour
        // myColor.GetColor returns for 100, 100, 100, 255, and glow off. At most one entry is
        // changed.
        for (int i = 0; i < characterList.Length; i++)
        {
            if (characterList[i].myData.baseData.id == mainSelectedCharacterInfo.myData.baseData.id)
            {
                characterList[i].transform.DOScale(0.9f, 0.3f);

                if (characterList[i].SlotColor != null)
                {
                    characterList[i].SlotColor.SetColor(myColor.GetColor(100, 100, 100, 255));
                    characterList[i].SlotColor.OutLineGlowOff();
                }
                break;
            }
        }
        // The chosen entry grows to 1.16 and takes its own base colour with the glow on before
        // becoming the main display.
        characterList[index].transform.DOScale(1.16f, 0.3f);

        characterList[index].SlotColor.SetColor(characterList[index].myData.baseData.color);
        characterList[index].SlotColor.OutLineGlowOn();

        mainSelectedCharacterInfo.SetCharacterInfo(characterList[index].myData);
        selectedCharacterNum = index;
    }

    public void SelectedCharacterChangeListOpen()
    {
        // Re-applies the current selection; when that entry already matches the main display, the
        // call returns without changes.
        CharacterChangeListOpen(selectedCharacterNum);
    }

    public void CharacterChangeListClose()
    {
        // The canvas is deactivated only after the 0.3 s fade finishes.
        changeCharListCanvas.DOFade(0, 0.3f).OnComplete(() => CharacterChangeListCloseAfter());


    }

    void CharacterChangeListCloseAfter()
    {
        changeCharListCanvas.gameObject.SetActive(false);

        // Moves characterList[prevIndex] back under the parent remembered in Awake.
        characterList[prevIndex].transform.SetParent(characterTransParent);
    }
}
