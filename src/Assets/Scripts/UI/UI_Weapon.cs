/*
 * Drives the weapon screen: it shows the three equipped weapons and their summed royal bonus,
 * takes the drag-and-drop results from WeaponEquipSelectSlot and WeaponSelectedSlot into
 * PlayerInfo's three weapon fields, switches a per-weapon preview with a video clip on and off,
 * and runs the evolution popup and its animation. Other scripts reach it through the static
 * Instance set in Awake. Preview and PreviewOff pair with WeaponSlotManager's PreviewModeOn and
 * PreviewModeOff. OpenEvolutionPopup must run before EvolutionYes, since it stores the callback,
 * weapon and price that the confirm step reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UI_Weapon : MonoBehaviour
{
    /// <summary>
    /// Assigned at the end of Awake; equip slots and BackPreview reach this screen through it, so
    /// it is null until this component has awoken.
    /// </summary>
    public static UI_Weapon Instance;

    [SerializeField]
    private WeaponInfo weaponInfo = null;

    /// <summary>
    /// Weapon that SelectedWeaponUpgrade and SelectCharacterToEquip act on; the upgrade path logs
    /// and stops when it is null.
    /// </summary>
    private MyInventoryWeapon selectedWeaponData = null;

    [SerializeField]
    private WeaponSlotManager weaponSlotManager;

    [SerializeField]
    private CharacterInfo[] characterList;

    [SerializeField]
    private WeaponInfo[] weaponList;

    /// <summary>
    /// Video player for weapon previews; Awake routes its first audio track into myVideoSource, and
    /// Preview sets its volume and swaps its clip.
    /// </summary>
    [SerializeField]
    private UnityEngine.Video.VideoPlayer previewPlayer;

    /// <summary>
    /// Floating panel placed at the pointer by SetSelectWeaponSlotAnchroedPosition while an
    /// equipped weapon is held; SetSelectWeaponSlotActive shows or hides it.
    /// </summary>
    [SerializeField]
    private RectTransform selectWeaponSlotTrans;

    [SerializeField]
    private WeaponInfo selectWeaponInfo;
        /// <summary>
        /// The equipped-weapon slots; EquippedWeaponSlotRefresh reads entries 0 to 2 and gives each
        /// its index, so array order decides which PlayerInfo weapon field a slot maps to.
        /// </summary>
        [SerializeField]
    private WeaponEquipSelectSlot[] weaponEquipSelectSlot;

    /// <summary>
    /// Holds the highlighted equip slot (prevSelected) and the weapon being dragged (selectedData);
    /// EquipWeapon reads both.
    /// </summary>
    public WeaponSelectedSlot weaponSelectedSlot;

    [SerializeField]
    private Text royalPowerText;

    [SerializeField]
    private Transform royalInfoTrans;

    [Header(" Equip 관련 ")]
    [SerializeField]
    private RectTransform equipSlotTrans;

    [Header(" Preview 관련 ")]
    // 프리뷰 관련
    [SerializeField]
    private  UnityEngine.Video.VideoPlayer videoPlayer;

    [SerializeField]
    private CanvasGroup previewVideoCanvasGroup;

    [SerializeField]
    private Evolution evolution;

    [SerializeField]
    public ScrollRect weaponScrollRect;

    [Header(" Evolution 팝업 관련 ")]

    [SerializeField]
    private GameObject evolutionPopupObj;

    [SerializeField]
    private Text evolutionPriceText;

    [SerializeField]
    private Text evolutionNameText;

    [SerializeField]
    private Image evolutionWeaponIcon;

    [SerializeField]
    private Image evolutionWeaponOutline;

    [SerializeField]
    private Image evolutionWhiteImage;

    [SerializeField]
    private Image evolutionBoxWhiteImage;

    [SerializeField]
    private GameObject[] evolutionYesInactiveObjs;

    [SerializeField]
    private GameObject closeButtonObj;

    /// <summary>
    /// 진화연출을 진행할 상자 
    /// </summary>
    [SerializeField]
    private Transform boxTrans;

    /// <summary>
    /// 진화연출 끝에 등장하는 파티클.
    /// </summary>
    [SerializeField]
    private ParticleSystem evolutionParticle;

    private AudioSource myVideoSource;

    /// <summary>
    /// Parent canvas size in its own units, cached in Start and used to turn viewport positions
    /// into anchored positions.
    /// </summary>
    private Vector2 SizeDelta;


    /// <summary>
    /// Callback stored by OpenEvolutionPopup and run by EvolutionYes only once the ruby check
    /// passes.
    /// </summary>
    private Action evolutionAction;

    /// <summary>
    /// Ruby cost set by OpenEvolutionPopup from the weapon's grade; it keeps the previous value
    /// when the grade is neither 0 nor 1.
    /// </summary>
    private int evolutionPrice;

    /// <summary>
    /// Weapon shown in the popup; EvolutionCoroutine reads its grade after the callback has run to
    /// choose the result icon and name.
    /// </summary>
    private MyInventoryWeapon evolutionWeaponData = null;

    /// <summary>
    /// 진화 연출 중 사운드
    /// </summary>
    private AudioSource evolutionAudioSource;

    /// <summary>
    /// Evolution sound sequence: chargeUp plays once, chargeLoop repeats while the box shakes, and
    /// chargeOver ends it, as driven by ChargeUpSound and ChargeEnd.
    /// </summary>
    [SerializeField]
    private AudioClip chargeUp;

    [SerializeField]
    private AudioClip chargeLoop;

    [SerializeField]
    private AudioClip chargeOver;

    private void Awake()
    {
        // 오디오를 play 해야 볼륨조절이 되는데, 비디오 이미지를 보여줄 장면이 생길 때 마다 오디오 클립을 동일하게 재생시켜야한다.
        if (myVideoSource == null)
        {
            // The null check keeps a single preview audio source on this object.
            myVideoSource = gameObject.AddComponent<AudioSource>();
        }
        // Track 0 of the preview video plays through this source, which is how Preview can set its
        // volume via GetTargetAudioSource(0).
        previewPlayer.SetTargetAudioSource(0, myVideoSource);
        myVideoSource.Play();

        

        if (evolutionPriceText)
        {
            // The price text uses the current language's font.
            evolutionPriceText.font = LanguageManager.instance.getLanguageFont();
        }
        
        Instance = this;
    }

    private void OnEnable()
    {
        // Rebuild the equipped slots and bonus text on every open so they match PlayerInfo's
        // current weapon fields.
        EquippedWeaponSlotRefresh();

        // Close any evolution panel left from an earlier preview so the screen opens in list mode.
        if (evolution.gameObject.activeSelf)
        {
            evolution.gameObject.SetActive(false);
        }

        // The weapon list is locked during the tutorial; PreviewOff only re-enables it when
        // isTutorialGoWeapon is false.
        if (PlayerInfo.Instance.myData.isTutorialPlaying)
        {
            if (weaponScrollRect)
                weaponScrollRect.enabled = false;
        }
    }

    /// <summary>
    /// Loads the inventory entries for PlayerInfo's first, second and third weapon into slots 0, 1
    /// and 2, reassigns their indexes, and totals the royal bonus of the filled ones. A lookup that
    /// returns null leaves that slot with null data and adds nothing: bonuses of 5 and 10 with the
    /// third empty show "+15%". The slot array needs at least three entries.
    /// </summary>
    public void EquippedWeaponSlotRefresh()
    {
        int index = 0;
        MyInventoryWeapon data1 = InventoryManager.Instance.GetInventoryWeaponData(PlayerInfo.Instance.myData.myFirstWeapon);
        MyInventoryWeapon data2 = InventoryManager.Instance.GetInventoryWeaponData(PlayerInfo.Instance.myData.mySecondWeapon);
        MyInventoryWeapon data3 = InventoryManager.Instance.GetInventoryWeaponData(PlayerInfo.Instance.myData.myThirdWeapon);
        weaponEquipSelectSlot[index].weaponInfo.SetWeaponData(data1);
        weaponEquipSelectSlot[index++].index = 0;
        weaponEquipSelectSlot[index].weaponInfo.SetWeaponData(data2);
        weaponEquipSelectSlot[index++].index = 1;
        weaponEquipSelectSlot[index].weaponInfo.SetWeaponData(data3);
        weaponEquipSelectSlot[index++].index = 2;


        int royalPercent = 0;
        if (data1 != null)
        {
            royalPercent += data1.RoyalPercent;
        }
        if (data2 != null)
        {
            royalPercent += data2.RoyalPercent;
        }
        if (data3 != null)
        {
            royalPercent += data3.RoyalPercent;
        }

        royalPowerText.text = string.Format("+{0}%", royalPercent);
    }
    
    /// <summary>
    /// Leaving the screen ends preview mode in both this panel and the slot list, so it reopens in
    /// list mode.
    /// </summary>
    private void OnDisable()
    {
        PreviewOff();
        WeaponSlotManager.Instance.PreviewModeOff();
    }

    private void Start()
    {
        // Caches the canvas size that SetSelectWeaponSlotAnchroedPosition scales viewport
        // coordinates by.
        SizeDelta = GetComponentInParent<Canvas>().GetComponent<RectTransform>().sizeDelta;
    }

    public void SelectWeapon(MyInventoryWeapon weapon)
    {
    }

    /// <summary>
    /// Opening pops the panel from 0.6 to full scale in 0.15 s with a bounce; closing hides it at
    /// once.
    /// </summary>
    public void RoyalInfoSetActive(bool active)
    {
        royalInfoTrans.gameObject.SetActive(active);
        if (active)
        {
            royalInfoTrans.localScale = Vector3.one * 0.6f;
            royalInfoTrans.DOScale(1, 0.15f).SetEase(Ease.OutBounce);
        }
    }

    /// <summary>
    /// 선택된 무기 데이터 강화.
    /// </summary>
    public void SelectedWeaponUpgrade()
    {
        if (selectedWeaponData != null)
        {
            // The level rises before the coin step, so upgradePrice is read after the increment
            // and its negated value goes to AddCoin; inventory and player data are both saved
            // before the list and info panel refresh.
            selectedWeaponData.level++;
            PlayerInfo.Instance.AddCoin(-selectedWeaponData.upgradePrice, true, 0f, 0.3f);
            InventoryManager.Instance.SaveData();
            PlayerInfo.Instance.SaveData();
            weaponSlotManager.Refresh();
            weaponInfo.Refresh();
            Debug.Log("돈없");
        }
        else
        {
            Debug.Log("선택해주세요~~");
        }
    }

    /// <summary>
    /// Same lookups as EquippedWeaponSlotRefresh, but fills the weaponList views and leaves the
    /// bonus total alone; weaponList needs at least three entries.
    /// </summary>
    public void RefreshSlots()
    {
        MyInventoryWeapon inventoryWeaponData = InventoryManager.Instance.GetInventoryWeaponData(PlayerInfo.Instance.myData.myFirstWeapon);
        weaponList[0].SetWeaponData(inventoryWeaponData);
        inventoryWeaponData = InventoryManager.Instance.GetInventoryWeaponData(PlayerInfo.Instance.myData.mySecondWeapon);
        weaponList[1].SetWeaponData(inventoryWeaponData);
        inventoryWeaponData = InventoryManager.Instance.GetInventoryWeaponData(PlayerInfo.Instance.myData.myThirdWeapon);
        weaponList[2].SetWeaponData(inventoryWeaponData);
    }
    /// <summary>
    /// Writes the id of selectedWeaponData into the PlayerInfo field for slot 0, 1 or 2; any other
    /// index changes no field but still refreshes and saves.
    /// </summary>
    public void SelectCharacterToEquip(int index)
    {
        ECharacter eCharacter = ECharacter.NORMAL;

     
        switch (index)
        {
            case 0:
                PlayerInfo.Instance.myData.myFirstWeapon = selectedWeaponData.baseData.id;
                break;
            case 1:
                PlayerInfo.Instance.myData.mySecondWeapon = selectedWeaponData.baseData.id;
                break;
            case 2:
                PlayerInfo.Instance.myData.myThirdWeapon = selectedWeaponData.baseData.id;
                break;
        }
        
        weaponSlotManager.Refresh();
        PlayerInfo.Instance.SaveData();
    }

    /// <summary>
    /// Showing pops the panel from 0.9 to full scale in 0.15 s; hiding is immediate.
    /// </summary>
    public void SetSelectWeaponSlotActive(bool active)
    {
        if (active)
        {
            selectWeaponSlotTrans.gameObject.SetActive(true);

            selectWeaponSlotTrans.localScale = Vector3.one * 0.9f;
            selectWeaponSlotTrans.DOScale(1, 0.15f);
        }
           
        else
            selectWeaponSlotTrans.gameObject.SetActive(false);
    }

    /// <summary>
    /// Called when an equipped slot is pressed: shows the weapon in the floating panel and records
    /// it as the data EquipWeapon will place.
    /// </summary>
    public void SetSelectWeapon(MyInventoryWeapon data)
    {
        selectWeaponInfo.SetWeaponData(data);
        weaponSelectedSlot.selectedData = data;
    }
    /// <summary>
    /// Maps a screen point to the canvas through viewport coordinates: on a 1080 by 1920 canvas, a
    /// touch at viewport (0.5, 0.25) gives (540, 480). The panel only lines up with the pointer
    /// when it is anchored at the canvas's lower-left corner.
    /// </summary>
    public void SetSelectWeaponSlotAnchroedPosition(Vector2 ScreenPos)
    {
        Vector2 view = Camera.main.ScreenToViewportPoint(ScreenPos);

        Vector3 pos = new Vector3(SizeDelta.x * view.x, SizeDelta.y * view.y, 0);
        selectWeaponSlotTrans.anchoredPosition3D = pos;
    }

    /// <summary>
    /// Puts selectedData in the highlighted equip slot, stores its id in the matching PlayerInfo
    /// field, plays the equip sound and saves; with no highlighted slot nothing is written, but
    /// both views still refresh. Because WeaponEquipSelectSlot.OnPointerUp has already written the
    /// displaced weapon into the dragged slot's field, the two steps together swap the weapons.
    /// </summary>
    public void EquipWeapon()
    {
        if (weaponSelectedSlot.prevSelected != null)
        {
            int index = weaponSelectedSlot.prevSelected.index;
            weaponEquipSelectSlot[index].weaponInfo.SetWeaponData(weaponSelectedSlot.selectedData);
            switch (index)
            {
                case 0:
                    PlayerInfo.Instance.myData.myFirstWeapon = weaponSelectedSlot.selectedData.baseData.id;
                    break;
                case 1:
                    PlayerInfo.Instance.myData.mySecondWeapon = weaponSelectedSlot.selectedData.baseData.id;
                    break;
                case 2:
                    PlayerInfo.Instance.myData.myThirdWeapon = weaponSelectedSlot.selectedData.baseData.id;
                    break;
            }
            AudioManager.Instance.PlaySFX("ui_equip");
            PlayerInfo.Instance.SaveData();
        }
    
        weaponSlotManager.Refresh();
        EquippedWeaponSlotRefresh();
    }

    /// <summary>
    /// Enters preview for one weapon: slides the equip slots 1242 units left over 0.4 s and hides
    /// them at the end, fades the video panel in after 0.2 s, opens the evolution panel with the
    /// weapon's inventory data, locks the list scroll, sets the preview volume from the sound
    /// setting and loads the weapon's clip.
    /// </summary>
    public void Preview(EWeapon weapon)
    {
        // Killing a running slide first keeps this relative move from starting on top of it.
        equipSlotTrans.DOKill();
        equipSlotTrans.DOAnchorPosX(-1242, 0.4f).SetRelative().OnComplete(()=> { equipSlotTrans.gameObject.SetActive(false); });
        
        previewVideoCanvasGroup.gameObject.SetActive(true);
        previewVideoCanvasGroup.DOKill();
        previewVideoCanvasGroup.alpha = 0;
        previewVideoCanvasGroup.DOFade(1, 0.3f).SetDelay(0.2f);

        evolution.gameObject.SetActive(true);
        MyInventoryWeapon weaponData = InventoryManager.Instance.GetInventoryWeaponData(weapon);
        evolution.SetWeaponData(weaponData);

        if (weaponScrollRect)
        {
            weaponScrollRect.enabled = false;
        }

        if (PlayerInfo.Instance.myData.isSoundOn)
        {
            previewPlayer.GetTargetAudioSource(0).volume = 1f;
        }
        else
        {
            previewPlayer.GetTargetAudioSource(0).volume = 0f;
        }
        // 여기서 preview 바꿔주기
        UnityEngine.Video.VideoClip clip = Resources.Load<UnityEngine.Video.VideoClip>("Video/preview_" + weaponData.baseData.name);
        // The clip is loaded from Resources as Video/preview_ followed by the weapon's base name;
        // a missing asset gives a null clip.
        previewPlayer.clip = clip;

        
    }
    /// <summary>
    /// Undoes Preview: the slots are reactivated before sliding back to x 0, and the video panel
    /// fades out over 0.3 s before it is deactivated.
    /// </summary>
    public void PreviewOff()
    {
        // The list stays locked while isTutorialGoWeapon is true.
        if (!PlayerInfo.Instance.myData.isTutorialGoWeapon)
        {
            if (weaponScrollRect)
            {
                weaponScrollRect.enabled = true;
            }
        }

        equipSlotTrans.gameObject.SetActive(true);
        // The kill also cancels Preview's OnComplete, which would otherwise deactivate the slots
        // after they have been shown again.
        equipSlotTrans.DOKill();
        equipSlotTrans.DOAnchorPosX(0, 0.4f);


        previewVideoCanvasGroup.DOKill();
        previewVideoCanvasGroup.DOFade(0, 0.3f).OnComplete(() => { previewVideoCanvasGroup.gameObject.SetActive(false); });

        
        evolution.gameObject.SetActive(false);
    }
    /// <summary>
    /// Back button handler: plays the close sound, ends this screen's preview and has
    /// WeaponSlotManager restore the full slot list.
    /// </summary>
    public void BackPreview()
    {
        AudioManager.Instance.PlaySFX("ui_preview_off");
        Instance.PreviewOff();
        WeaponSlotManager.Instance.PreviewModeOff();
    }

    /// <summary>
    /// 티어업 팝업 열기
    /// </summary>
    /// <param name="ac">예 버튼 누를겼을 때</param>
    /// <param name="weaponData">진화할 무기 데이터</param>
    public void OpenEvolutionPopup(Action ac, MyInventoryWeapon weaponData)
    {
        evolutionAction = ac;
        evolutionWeaponData = weaponData;

        // Re-show the confirm controls that EvolutionYes hid during the last evolution.
        foreach (GameObject obj in evolutionYesInactiveObjs)
        {
            obj.SetActive(true);
        }

        // Grade 0 costs 50 rubies and grade 1 costs 150; for any other grade the text, price, icon
        // and outline keep whatever the last popup set.
        switch (evolutionWeaponData.grade)
        {
            case 0:
                evolutionPriceText.text = "50";
                evolutionPrice = 50;
                evolutionWeaponIcon.sprite = evolutionWeaponData.baseData.icon[0];
                evolutionWeaponOutline.color = ConstValue.FirstGradeColor;
                break;
            case 1:
                evolutionPriceText.text = "150";
                evolutionPrice = 150;
                evolutionWeaponIcon.sprite = evolutionWeaponData.baseData.icon[1];
                evolutionWeaponOutline.color = ConstValue.SecondGradeColor;
                break;
        }

        // The name, both white flashes and the close button stay hidden until EvolutionCoroutine
        // reveals them.
        evolutionNameText.gameObject.SetActive(false);
        evolutionWhiteImage.gameObject.SetActive(false);
        evolutionPopupObj.SetActive(true);
        closeButtonObj.SetActive(false);
        evolutionBoxWhiteImage.gameObject.SetActive(false);
    }



    /// <summary>
    /// 팝업에서 Ok버튼을 클릭
    /// </summary>
    public void EvolutionYes()
    {
        // 루비가 부족하면 리턴
        if (evolutionPrice > (int)PlayerInfo.Instance.myData.ruby)
        {
            // With too few rubies only the message shows; the popup stays open and no callback
            // runs.
            UIMainManager.Instance.CenterMessage(LanguageManager.instance.translate("notenoughruby"));
            return;
        }

        // 데이터 교체
        if (evolutionAction != null)
        {
            // The callback runs before the animation, and EvolutionCoroutine reads the weapon's
            // grade afterwards, so the grade the callback leaves decides the result icon and name.
            evolutionAction();
        }

        // Hiding these keeps the confirm controls from starting a second evolution during the
        // animation.
        foreach (GameObject obj in evolutionYesInactiveObjs)
        {
            obj.SetActive(false);
        }


        StartCoroutine(EvolutionCoroutine());
    }


    /// <summary>
    /// With sound on, plays chargeUp once and after 1.1 s switches the same source to looping
    /// chargeLoop; the source is added on first use.
    /// </summary>
    private IEnumerator ChargeUpSound()
    {
        if (!PlayerInfo.Instance.myData.isSoundOn)
        {
            yield break;
        }

        if (evolutionAudioSource == null)
        {
            evolutionAudioSource = gameObject.AddComponent<AudioSource>();
        }

        evolutionAudioSource.clip = chargeUp;
        evolutionAudioSource.loop = false;
        evolutionAudioSource.Play();
        yield return new WaitForSeconds(1.1f);
        evolutionAudioSource.clip = chargeLoop;
        evolutionAudioSource.loop = true;
        evolutionAudioSource.Play();
    }

    /// <summary>
    /// After 0.2 s replaces the loop with one play of chargeOver. With sound off it returns first,
    /// the same check that keeps ChargeUpSound from creating the source.
    /// </summary>
    private IEnumerator ChargeEnd()
    {
        if (!PlayerInfo.Instance.myData.isSoundOn)
        {
            yield break;
        }

        yield return new WaitForSeconds(0.2f);
        evolutionAudioSource.loop = false;
        evolutionAudioSource.clip = chargeOver;
        evolutionAudioSource.Play();
    }

    /// <summary>
    /// Timeline from confirm: at 0 s the charge sound and box shake start, and the white overlay
    /// fades to half opacity from 0.4 s to 1.4 s, then to full white in 0.13 s. At 1.8 s the
    /// particle plays, the shake stops, the icon and name switch, the box snaps back and flashes,
    /// both weapon views refresh and the overlay fades out over 2 s after 0.4 s. The close button
    /// appears at 3.8 s.
    /// </summary>
    private IEnumerator EvolutionCoroutine()
    {
        StartCoroutine(ChargeUpSound());

        RectTransform rectTrans = boxTrans as RectTransform;
        // Saved so the box can be put back exactly after the shake, which leaves it at a random
        // offset.
        Vector3 startAnchorPos = rectTrans.anchoredPosition3D;

        Coroutine co = StartCoroutine(BoxShake(rectTrans));

        evolutionWhiteImage.gameObject.SetActive(true);
        evolutionWhiteImage.color = new Color(1, 1, 1, 0);
        evolutionWhiteImage.DOColor(new Color(1, 1, 1, 0.5f), 1).SetDelay(0.4f).SetEase(Ease.InQuad).OnComplete(() =>
        {
            evolutionWhiteImage.DOColor(Color.white, 0.13f).SetEase(Ease.Linear);
        });

        yield return new WaitForSeconds(1.8f);
        evolutionParticle.Play();
        // BoxShake loops forever, so it has to be stopped here.
        StopCoroutine(co);


        // Only grades 1 and 2 have a result look; any other grade leaves the popup's icon and name
        // unchanged.
        switch (evolutionWeaponData.grade)
        {
            case 1:
                evolutionWeaponIcon.sprite = evolutionWeaponData.baseData.icon[1];
                evolutionNameText.text = LanguageManager.instance.translate(evolutionWeaponData.baseData.name + "_1");
                evolutionWeaponOutline.color = ConstValue.SecondGradeColor;
                break;
            case 2:
                evolutionWeaponIcon.sprite = evolutionWeaponData.baseData.icon[2];
                evolutionNameText.text = LanguageManager.instance.translate(evolutionWeaponData.baseData.name + "_2");
                evolutionWeaponOutline.color = ConstValue.ThirdGradeColor;
                break;
        }

        rectTrans.anchoredPosition3D = startAnchorPos;
        evolutionBoxWhiteImage.gameObject.SetActive(true);
        evolutionBoxWhiteImage.color = Color.white;
        evolutionBoxWhiteImage.DOColor(new Color(1, 1, 1, 0), 1);

        // Refresh both weapon views so they show whatever the callback changed.
        EquippedWeaponSlotRefresh();
        weaponSlotManager.Refresh();

        StartCoroutine(ChargeEnd());
        evolutionNameText.gameObject.SetActive(true);
        evolutionWhiteImage.DOColor(new Color(1, 1, 1, 0), 2).SetEase(Ease.InQuad).SetDelay(0.4f).OnComplete(() => {
            evolutionWhiteImage.gameObject.SetActive(false);
        });

        yield return new WaitForSeconds(2f);
        closeButtonObj.SetActive(true);
    }

    /// <summary>
    /// Every 0.02 s moves the box to a random offset from its start, within a range that begins at
    /// 2 units and grows by 30 per second, about 56 by the 1.8 s stop. Leftover time carries over,
    /// but there is at most one jump per frame.
    /// </summary>
    private IEnumerator BoxShake(RectTransform rectTrans)
    {
        float totalTime = 0;
        float intervalTime = 0.02f;

        float strength = 2f;
        Vector3 startAnchorPos = rectTrans.anchoredPosition3D;
        while (true)
        {
            totalTime += Time.deltaTime;
            strength += Time.deltaTime * 30;
            if (totalTime >= intervalTime)
            {
                totalTime -= intervalTime;
                rectTrans.anchoredPosition3D = startAnchorPos + new Vector3(UnityEngine.Random.Range(-strength, strength), UnityEngine.Random.Range(-strength, strength), 0);
            }

            yield return null;
        }
    }

    /// <summary>
    /// Only hides the popup; the stored callback, weapon and price stay until the next
    /// OpenEvolutionPopup.
    /// </summary>
    public void EvolutionClose()
    {
        AudioManager.Instance.PlaySFX("ui_popup_close");
        evolutionPopupObj.SetActive(false);
    }
}
