/*
 * Drives a character's HUD card. SetCharacterStatus binds a BallBase and fills the icon, HP bar,
 * level text and glow and outline colors from it. The other public setters push HP, experience,
 * level, equipped item and durability updates on their own. Those setters mostly null-check their
 * target element, so a prefab may leave some texts or bars unassigned.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CharacterStatus : MonoBehaviour
{
	[SerializeField] private Image characterIconImage;
	[SerializeField] private Image hpBarTopImage;
	[SerializeField] private Image expBarTopImage;
	[SerializeField] private Image weaponIconImage;
	[SerializeField] private Image itemIconImage;
	[SerializeField] private Text itemSlotText;
	[SerializeField] private Text itemNameText;
	[SerializeField] private Image itemDurabilityBarTopImage;
	[SerializeField] private Image glowImage;
	[SerializeField] private Image outlineImage;
    [SerializeField] private Text nameText;
    [SerializeField] private Text levelText;
    [SerializeField] private Text hpText;
    [SerializeField] private Text expText;

    /// <summary>
    /// Holds the ball bound by SetCharacterStatus; none of the other setters read it.
    /// </summary>
    private BallBase myBall;

    public void SetCharacterStatus(BallBase ball)
    {
        myBall = ball;
        characterIconImage.sprite = myBall.myData.baseData.icon;
        // The fill is current HP over max HP, clamped to 0..1. For example, 30 of 120 gives 0.25,
        // and HP above max still shows a full bar.
        hpBarTopImage.fillAmount = Mathf.Clamp01((float)myBall.myHp/ (float)myBall.myHpMax);
        // The level comes from the player's data, not from the ball.
        Level((int)PlayerInfo.Instance.myData.playerLevel);
        glowImage.color = ball.myData.baseData.color;
        outlineImage.color = ball.myData.baseData.color;
    }

    public void Level(int level)
    {
        if (levelText)
        {
            levelText.text = string.Format("Lv.{0}", level);
        }
    }

    /// <summary>
    /// The caller supplies the ratio and the numbers separately, so the bar and the "now / max"
    /// label are never checked against each other.
    /// </summary>
    public void SetHpFillAmount(float ratio, int now, int max)
    {
        if (hpBarTopImage != null)
        {
            hpBarTopImage.fillAmount = ratio;
        }

        if (hpText)
        {
            hpText.text = string.Format("{0} / {1}", now, max);
        }
    }

    public void SetExpFillAmount(float ratio, int now, int max)
    {
        if (expBarTopImage != null)
        {
            expBarTopImage.fillAmount = ratio;
        }

        if (expText)
        {
            expText.text = string.Format("{0} / {1}", now, max);
        }
    }

    /// <summary>
    /// Null data means an empty slot: the icon is hidden, the slot text is shown and the name is
    /// cleared.
    /// </summary>
    public void SetItemSlot(WeaponData data)
    {
        if (data != null)
        {
            // Only the first sprite of the icon array is used; an empty array leaves the previous
            // sprite in place.
            if (data.icon.Length > 0)
            {
                itemIconImage.sprite = data.icon[0];
            }

            if (itemSlotText)
                itemSlotText.gameObject.SetActive(false);
            if (itemIconImage)
                itemIconImage.gameObject.SetActive(true);

            // The font is switched before the translated name is assigned, so the name renders in
            // the current language's font.
            if (itemNameText)
                itemNameText.font = LanguageManager.instance.getLanguageFont();

            if (itemNameText)
            {
                itemNameText.text = LanguageManager.instance.translate(data.name);
            }
        }
        else
        {
            if (itemIconImage)
                itemIconImage.gameObject.SetActive(false);
            if (itemSlotText)
                itemSlotText.gameObject.SetActive(true);

            if (itemNameText)
            {
                itemNameText.text = string.Empty;
            }
        }
    }

	public void SetItemDurabilityFillAmount(float amount)
	{
		if (itemDurabilityBarTopImage)
		{
			itemDurabilityBarTopImage.fillAmount = amount;
		}
	}
}
