/*
 * Shows either the starter package offer or its sold-out version, based on the saved purchase
 * flag. It refreshes on enable and whenever UI_Store.SoldOutCheck calls Check.
 */
using UnityEngine;

public class SoldOutCheckPackage : MonoBehaviour
{
    [SerializeField] private GameObject starterPackage;
    [SerializeField] private GameObject starterPackageSoldout;

    private void OnEnable()
    {
        Check();
    }
    public void Check()
    {
        if(PlayerInfo.Instance.myData.starterPackBuy)
        {
            starterPackage.SetActive(false);
            starterPackageSoldout.SetActive(true);
        }
        else
        {
            starterPackage.SetActive(true);
            starterPackageSoldout.SetActive(false);
        }
    }
}
