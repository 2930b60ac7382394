/*
 * Shows one weapon's icon, translated name and description in the item list. It swaps the box
 * sprite depending on whether that weapon's id matches the player's equipped item. After
 * SetItemData(null) the slot is blank, and Check leaves its box sprite unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemListSlot : MonoBehaviour
{
    [SerializeField] private Image iconImage;
    [SerializeField] private Text itemNameText;
    [SerializeField] private Text contentText;
    [SerializeField] private Image myBoxImage;
    [SerializeField] private Sprite normalBoxSprite;
    [SerializeField] private Sprite equippedBoxSprite;

    private WeaponData myData;

    private void Awake()
    {
        if (contentText)
        {
            contentText.font = LanguageManager.instance.getLanguageFont();
        }

        if (itemNameText)
        {
            itemNameText.font = LanguageManager.instance.getLanguageFont();
        }
    }

    public void SetItemData(WeaponData data)
    {
        myData = data;
        if (myData == null)
        {
            // A null entry hides the icon by setting alpha to zero, leaving the Image enabled.
            iconImage.color = new Color(1, 1, 1, 0);
            itemNameText.text = string.Empty;
            contentText.text = string.Empty;
        }
        else
        {
            iconImage.color = Color.white;
            // With an empty icon array the Image keeps whatever sprite it already had.
            if (myData.icon.Length > 0)
            {
                iconImage.sprite = myData.icon[0];
            }
            itemNameText.text = LanguageManager.instance.translate(myData.name);
            // The description uses the name key with _content appended, so key X reads X_content.
            contentText.text = LanguageManager.instance.translate(myData.name + "_content");
        }
    }

    public void Check()
    {
        if (myData == null)
        {
            return;
        }

        if (myData.id != PlayerInfo.Instance.myData.myItem)
        {
            myBoxImage.sprite = normalBoxSprite;
        }
        else
        {
            myBoxImage.sprite = equippedBoxSprite;
        }
    }
}
