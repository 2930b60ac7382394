/*
 * Drives one in-game weapon slot button. SetData stores a MyInventoryWeapon, and RefreshData fills
 * the icon, name, level, cost and grade outline, or hides them when the slot is empty. Clicks
 * alternate between Select and UnSelect by swapping the button's listener. Select reports the slot
 * to UIGameManager, adds and marks the weapon on player 0 and turns on the mana-cost display;
 * UnSelect reverses those steps. Select disables slot use at once, while UnSelect restores it only
 * at the end of the frame. CanUse and CanUseOff show or hide a mask, which CanUse turns on only
 * when current mana covers the weapon's cost.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SelectorWeaponSlot : MonoBehaviour
{
    /// <summary>
    /// Cached in Awake; its onClick listener is switched between Select and UnSelect to track
    /// whether this slot is selected.
    /// </summary>
    Button myButton;

    [SerializeField]
    Image icon;
    [SerializeField]
    Image outLineImage;
    [SerializeField]
    Text nameText;
    [SerializeField]
    Text levelText;

    [SerializeField]
    GameObject costObj;
    [SerializeField]
    Text costText;

    /// <summary>
    /// Highlight objects that Select shows and that Awake and UnSelect hide; null entries are
    /// skipped.
    /// </summary>
    [SerializeField]
    GameObject[] selectedObj;
    [SerializeField]
    GameObject inactiveObj;
    
    [HideInInspector]
    public MyInventoryWeapon myData;

    //파워 쌓이면 효과
    [SerializeField]
    GameObject canuseMaskObj;
    [SerializeField]
    Image canuseMaskImage;

    private void Awake()
    {
        myButton = GetComponent<Button>();

        // Slots start unselected, so every highlight is hidden before any data arrives.
        foreach (var it in selectedObj)
        {
            if (it)
                it.SetActive(false);
        }
        if (levelText)
            levelText.font = LanguageManager.instance.getLanguageFont();
        if (costText)
            costText.font = LanguageManager.instance.getLanguageFont();
        if (nameText)
            nameText.font = LanguageManager.instance.getLanguageFont();
    }

    public void SetData(MyInventoryWeapon data)
    {
        myData = data;
        RefreshData();
    }

    void RefreshData()
    {
        // A null entry or an EWeapon.NONE id marks an empty slot: icon, cost and level are hidden
        // and nothing else is touched.
        if(myData == null || myData.baseData.id == EWeapon.NONE)
        {
            icon.gameObject.SetActive(false);
            costObj.SetActive(false);
            levelText.gameObject.SetActive(false);
            return;
        }

        levelText.gameObject.SetActive(true);
        icon.gameObject.SetActive(true);

        // The icon array is indexed by grade; for example, grade 2 needs at least three sprites,
        // otherwise the previous sprite stays.
        if (myData.baseData.icon.Length > myData.grade)
        {
            if(icon)
                icon.sprite = myData.baseData.icon[myData.grade];
        }
        // The localisation key is the weapon name, an underscore and the grade, so each grade can
        // carry its own translated name.
        if (nameText)
            nameText.text = LanguageManager.instance.translate(string.Format("{0}_{1}", myData.baseData.name, myData.grade));
        if (levelText)
            levelText.text = "Lv." + myData.level;

        myButton.onClick.AddListener(Select);
        if(costText)
            costText.text = myData.baseData.useCost.ToString();

        if(outLineImage != null)
        {
            // Grades other than the three listed leave the outline colour as it was.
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
        }
        
    }

    public void Select()
    {
        if (myData == null || myData.baseData.id == EWeapon.NONE)
            return;

        UIGameManager.Instance.WeaponSelect(this);
        GameLogic.Instance.player[0].TryAddWeapon(myData.baseData.id);
        GameLogic.Instance.player[0].nowSelectWeapon = myData.baseData.id;
        UIGameManager.Instance.ManaUseOn(myData.baseData.useCost, (int)GameLogic.Instance.manaCostMax);

        // Replacing the listener makes the next click on this button run UnSelect.
        myButton.onClick.RemoveAllListeners();
        myButton.onClick.AddListener(UnSelect);

        foreach (var it in selectedObj)
        {
            if (it)
                it.SetActive(true);
        }

        AudioManager.PlayButtonClick();

        
        // The first selection completes the weapon tutorial: the tutorial is closed, and the flag
        // is cleared and saved so it does not run again.
        if (PlayerInfo.Instance.myData.isTutorialUseWeapon && TutorialManager.Instance)
        {
            TutorialManager.Instance.NowTutorialOff();
            PlayerInfo.Instance.myData.isTutorialUseWeapon = false;
            PlayerInfo.Instance.SaveData();
        }

        // Other slots are disabled while a weapon is selected; UnSelectEndOfFrame turns them back
        // on.
        UIGameManager.Instance.WeaponSlotCanUse(false);
    }
    public void UnSelect()
    {
        if (myData == null || myData.baseData.id == EWeapon.NONE)
            return;

        GameLogic.Instance.player[0].nowSelectWeapon = EWeapon.NONE;
        GameLogic.Instance.player[0].TryRemoveWeapon(myData.baseData.id);
        UIGameManager.Instance.ManaUseOff();
        myButton.onClick.RemoveAllListeners();
        myButton.onClick.AddListener(Select);
        foreach (var it in selectedObj)
        {
            if (it)
                it.SetActive(false);
        }

        // Re-enabling waits for the end of the frame, so a selection made later in the same frame
        // can set nowSelectWeapon first and keep the slots disabled.
        StartCoroutine(UnSelectEndOfFrame());
    }

    IEnumerator UnSelectEndOfFrame()
    {
        yield return new WaitForEndOfFrame();

        if (GameLogic.Instance.player[0].nowSelectWeapon == EWeapon.NONE)
        {
            UIGameManager.Instance.WeaponSlotCanUse(true);
        }
    }

    /// <summary>
    /// Also queues the end-of-frame check, so slot use comes back on only when no weapon is
    /// selected.
    /// </summary>
    public void ButtonSetActive(bool isActive)
    {
        myButton.enabled = isActive;
        inactiveObj.SetActive(!isActive);
        StartCoroutine(UnSelectEndOfFrame());
       
    }

    public void CanUse()
    {
        if (myData == null)
            return;

        // The mask appears only when current mana is at least the use cost; for example, a cost of
        // 5 with 4 mana leaves it unchanged.
        if (myData.baseData.useCost > GameLogic.Instance.manaCostnow || myData.baseData.id == EWeapon.NONE)
            return;

        canuseMaskObj.SetActive(true);
    }

    /// <summary>
    /// Cycles the mask colour through eight entries every five seconds; red sits at both ends, so
    /// the cycle closes on its starting colour.
    /// </summary>
    IEnumerator CanUseMaskImageColor()
    {
        Color[] colors = new Color[8];
        int index = 0;
        colors[index++] = Color.red;
        colors[index++] = myColor.GetColor(255, 190, 0, 255);
        colors[index++] = Color.yellow;
        colors[index++] = Color.green;
        colors[index++] = Color.cyan;
        colors[index++] = Color.blue;
        colors[index++] = myColor.GetColor(128, 0, 255, 255);
        colors[index++] = Color.red;

        float totalTime = 0f;

        float duration = 5f;

        while (true)
        {
            totalTime += Time.deltaTime;
            if (totalTime >= duration)
            {
                // Subtracting keeps the overshoot, for example 5.02 becomes 0.02, so the cycle
                // does not jump at the wrap.
                totalTime -= duration;
            }
            
            // The ratio runs from 0 up to just under 1; for example, 2.5 seconds in gives 0.5.
            float ratio = totalTime / duration;
            canuseMaskImage.color = myColor.LerpArray(ratio, colors);
            yield return null;
        }
    }

    public void CanUseOff()
    {
        canuseMaskObj.SetActive(false);
        StopCoroutine("CanUseMaskImageColor");
    }
}
