/*
 * Shows one ability stat as a label and value pair: SetAbility maps the EAbility to an English
 * label and a unit suffix, and SetColor tints both texts.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponContentInfo : MonoBehaviour
{
    [SerializeField]
    Text nameText;
    [SerializeField]
    Text contentText;

    EAbility myAbilityType;
    

    public void SetAbility(AbilityStat stat, int level)
    {
        myAbilityType = stat.ability;

        string str = string.Empty;
        string str2 = string.Empty;
      
        // Abilities not listed leave the label and suffix empty; only the two critical stats get a
        // percent sign.
        switch (myAbilityType)
        {
            case EAbility.ATK:
                str = "Atk";
                break;
            case EAbility.HEALTH:
                str = "Health";
                break;
            case EAbility.SPEED:
                str = "Speed";
                break;
            case EAbility.CRITICALDAMAGE:
                str = "Critical DMG";
                str2 = "%";
                break;
            case EAbility.CRITICALPERCENT:
                str = "Critical Chance";
                str2 = "%";
                break;
        }

        nameText.text = str;
        // N0 rounds to whole numbers with group separators; for example, a critical chance of 12.6
        // shows as 13%.
        contentText.text = stat.value.ToString("N0") + str2;
    }

    public void SetColor(Color color)
    {
        nameText.color = color;
        contentText.color = color;
    }
}
