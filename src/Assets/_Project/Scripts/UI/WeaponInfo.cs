/*
 * Fills one weapon card from a MyInventoryWeapon. It shows the level, the translated name and
 * description, the cost, the attack, and an attack total that adds the player level and the
 * selected character's ATK stat. It also sets a grade-coloured outline and the grade icon, and
 * builds one ability row per weapon stat. Every text and image reference is optional, so the same
 * component serves cards that show only some of these. SetWeaponData stores the data and redraws,
 * and Refresh redraws from the stored data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class WeaponInfo : MonoBehaviour
{
    [SerializeField]
    private Text levelText;
    [SerializeField]
    private Text nameText;
    [SerializeField]
    private Text contentText;
    [SerializeField]
    private Text costText;      //for 무기 선정
    [SerializeField]
    private Image iconImage;
    [SerializeField]
    public Image outlineImage;

    [SerializeField]
    private GameObject abilityInfoSrc;

    [SerializeField]
    private Transform pivotTrans;

    [SerializeField]
    private Text atkText;

    [SerializeField]
    private Text atkTotalText;

    List<GameObject> abilityList = new List<GameObject>();

    /// <summary>
    /// Null whenever the card shows an empty slot, including after data with id 0 was passed in.
    /// </summary>
    public MyInventoryWeapon myData { get; private set; }

    void Awake()
    {
        if (levelText) levelText.font = LanguageManager.instance.getLanguageFont();
        if (nameText) nameText.font = LanguageManager.instance.getLanguageFont();
        if (contentText) contentText.font = LanguageManager.instance.getLanguageFont();
        if (atkText) atkText.font = LanguageManager.instance.getLanguageFont();
        if (atkTotalText) atkTotalText.font = LanguageManager.instance.getLanguageFont();
        if (costText) costText.font = LanguageManager.instance.getLanguageFont();
    }

    public void SetWeaponData(MyInventoryWeapon weaopnData)
    {
        myData = weaopnData;

        Refresh();
    }

    public void Refresh()
    {
        // A null weapon or one with id 0 counts as empty: the texts are cleared, the outline
        // greyed, the icon hidden, and myData reset to null.
        if (myData == null || myData.baseData.id == 0)
        {
            //empty
            if (levelText) levelText.text = String.Empty;
            if (nameText) nameText.text = LanguageManager.instance.translate("empty");
            if (contentText) contentText.text = String.Empty;
            if (atkText) atkText.text = String.Empty;
            if (atkTotalText) atkTotalText.text = String.Empty;
            if (outlineImage) outlineImage.color = new Color(0.3f, 0.3f, 0.3f);
            if (iconImage) iconImage.enabled = false;
            if (costText) costText.text = "0";

            myData = null;
            return;
        }

        //not empty
        if (iconImage) iconImage.enabled = true;
        if (levelText) levelText.text = "Lv." + myData.level.ToString();
        // Names are looked up per grade as name_grade; e.g. grade 1 of a weapon named sword uses
        // the key sword_1.
        if (nameText) nameText.text = LanguageManager.instance.translate(myData.baseData.name + "_" + myData.grade);
        if (contentText) contentText.text = LanguageManager.instance.translate(myData.baseData.name + "_content");
        if (costText) costText.text = myData.baseData.useCost.ToString();

        if (atkText) atkText.text = "攻击力 +"
            + myData.ATK.ToString("0");

        int characterAtkPoint = 0;

        // Only the first ATK entry of the selected skin's ability stats counts; a character
        // without one adds 0.
        var characterData = CharacterDataManager.Instance.GetCharacterData(PlayerInfo.Instance.myData.mySelectSkin);
        foreach (var item in characterData.abilityStats)
        {
            if (item.ability == EAbility.ATK)
            {
                characterAtkPoint = item.value;
                break;
            }
        }

        // Total attack is (playerLevel - 1) + playerStartAtk + weapon ATK + the character's ATK
        // ability. E.g. level 3 with weapon ATK 25 and character ATK 5 gives playerStartAtk + 32.
        int totalAtk = (int)PlayerInfo.Instance.myData.playerLevel - 1 + ConstValue.playerStartAtk + myData.ATK;

        totalAtk += characterAtkPoint;

        if (atkTotalText) atkTotalText.text = string.Format("总攻击力 ({0})", totalAtk.ToString());

        // Grades 0 to 2 have colours; any other grade keeps whatever outline colour the card
        // already had.
        switch (myData.grade)
        {
            case 0:
                if (outlineImage) outlineImage.color = ConstValue.FirstGradeColor;
                break;
            case 1:
                if (outlineImage) outlineImage.color = ConstValue.SecondGradeColor;
                break;
            case 2:
                if (outlineImage) outlineImage.color = ConstValue.ThirdGradeColor;
                break;
            default:
                break;
        }

        if (myData.baseData.icon != null)
        {
            // A grade with no matching icon keeps the previous sprite but is still made opaque. A
            // missing icon array makes the image fully transparent.
            if (myData.baseData.icon.Length > myData.grade)
            {
                if (iconImage) iconImage.sprite = myData.baseData.icon[myData.grade];
            }

            if (iconImage) iconImage.color = Color.white;
        }
        else
        {
            if (iconImage) iconImage.color = new Color(1, 1, 1, 0);
        }

        //spawn ability list
        //clear

        for (int i = 0; i < abilityList.Count; i++)
        {
            GameObject.Destroy(abilityList[i]);
        }

        abilityList.Clear();

        // One ability row is built for each weaponStats entry and given the weapon level; the rows
        // from the previous refresh were destroyed above.
        if (abilityInfoSrc && pivotTrans)
        {
            for (int i = 0; i < myData.baseData.weaponStats.Count; i++)
            {
                GameObject clone = GameObject.Instantiate(abilityInfoSrc, pivotTrans);
                WeaponContentInfo ac = clone.GetComponent<WeaponContentInfo>();
                ac.SetAbility(myData.baseData.weaponStats[i], (int)myData.level);
                ac.SetColor(Color.white);
                abilityList.Add(clone);
            }
        }
    }
}
