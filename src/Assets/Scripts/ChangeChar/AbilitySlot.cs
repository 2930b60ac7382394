/*
 * Fills a two-text row with an ability's label and its bonus. The EAbility value decides the label
 * and whether a percent sign follows.
 */
using UnityEngine;
using UnityEngine.UI;

public class AbilitySlot : MonoBehaviour
{
    [SerializeField]
    private Text abilityNameText;
    [SerializeField]
    private Text abilityValueText;

    public void SetAbility(AbilityStat stat)
    {
        // Critical damage, critical chance and speed show as percentages, so a value of 15 becomes
        // "+15%"; attack and health show a flat "+15". An EAbility value not listed here leaves
        // both texts unchanged.
        switch (stat.ability)
        {
            case EAbility.ATK:
                abilityNameText.text = "攻击力";
                abilityValueText.text = "+" + stat.value;
                break;

            case EAbility.CRITICALDAMAGE:
                abilityNameText.text = "CRITICAL DAMAGE";
                abilityValueText.text = "+" + stat.value + "%";
                break;
            case EAbility.CRITICALPERCENT:
                abilityNameText.text = "CRITICAL CHANCE";
                abilityValueText.text = "+" + stat.value + "%";
                break;
            case EAbility.HEALTH:
                abilityNameText.text = "HP";
                abilityValueText.text = "+" + stat.value;
                break;
            case EAbility.SPEED:
                abilityNameText.text = "SHOOT POWER";
                abilityValueText.text = "+" + stat.value + "%";
                break;
        }
    }
}
