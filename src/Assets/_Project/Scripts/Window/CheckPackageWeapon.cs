/*
 * Shows the fixed weaponType as offered in a package, refreshed on every enable. It displays the
 * weapon's translated grade name and grade icon, with "Upgrade +5" if the player already owns it
 * and "GET" otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheckPackageWeapon : MonoBehaviour
{
    [SerializeField]
    private EWeapon weaponType;

    [SerializeField]
    private Text weaponNameText;
    [SerializeField]
    private Text actionTypeText;
    [SerializeField]
    private Image weaponIcon;



    private void OnEnable()
    {
        Refresh();
    }

    public void Refresh()
    {
        MyInventoryWeapon w = InventoryManager.Instance.GetInventoryWeaponData(weaponType);

        weaponNameText.font = LanguageManager.instance.getLanguageFont();
        weaponNameText.text = LanguageManager.instance.translate(w.baseData.name + "_" + w.grade);
        weaponIcon.sprite = w.baseData.icon[w.grade];

        if (w.IsHave)
        {
            actionTypeText.text = "Upgrade +5";
        }
        else
        {
            actionTypeText.text = "GET";
        }
    }
}
