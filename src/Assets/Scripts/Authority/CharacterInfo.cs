/*
 * Shows one character's name, level, icon and description on a slot or panel, and tints it through
 * CharacterSlotColor. Passing null blanks every text and the icon. The description is typed out
 * with a DOTween text animation whose length grows with the translated string.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CharacterInfo : MonoBehaviour
{
    [SerializeField]
    private Text nameText;
    [SerializeField]
    private Text level;
    [SerializeField]
    private Text content;
    [SerializeField]
    private Image iconImage;
    [SerializeField]
    private CharacterSlotColor slotColor;
    
    public MyInventoryCharacter myData { get; private set; }

    public CharacterSlotColor SlotColor { get { return slotColor; } }

    private void Awake()
    {
        // Falls back to a CharacterSlotColor on the same object when none is assigned in the
        // Inspector.
        if(slotColor == null)
        {
            slotColor = GetComponent<CharacterSlotColor>();
        }

        // Fonts come from LanguageManager, so the current language's glyphs render.
        nameText.font = LanguageManager.instance.getLanguageFont();
        level.font = LanguageManager.instance.getLanguageFont();
        content.font = LanguageManager.instance.getLanguageFont();
    }

    public void SetCharacterInfo(MyInventoryCharacter data)
    {
        myData = data;
        if(myData == null)
        {
            myData = null;
            if(nameText)
                nameText.text = string.Empty;

            if(iconImage)
                iconImage.sprite = null;

            if(level)
                level.text = string.Empty;

            if(content)
                content.text = string.Empty;
        }
        else
        {
            if(nameText)
                nameText.text = LanguageManager.instance.translate(myData.baseData.name);

            // Shows the player's level, so every character displays the same value.
            if (level)
                level.text = "Lv." + PlayerInfo.Instance.myData.playerLevel.ToString();

            if (iconImage)
                iconImage.sprite = myData.baseData.icon;

            if (content)
            {
                string text = LanguageManager.instance.translate(myData.baseData.name + "_content");
                // Kills any running tween on this text first, so a quick reselect does not leave
                // two typing tweens writing into it.
                content.DOKill();
                content.text = string.Empty;
                // Uses 0.08 seconds per character: a 50-character description takes 4 seconds to
                // type out.
                float durtaion = text.Length * 0.08f;
                content.DOText(text, durtaion);
            }

            if(slotColor != null)
            {
                slotColor.SetColor(myData.baseData.color);
            }
        }
    }
}
