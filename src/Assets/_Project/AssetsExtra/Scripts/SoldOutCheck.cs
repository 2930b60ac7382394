/*
 * Shows one of two objects for each of two one-time purchases read from PlayerInfo's saved data,
 * ad removal and coin doubling: the offer while the purchase is not made and its sold-out
 * counterpart once it is, never both. Check runs on every enable and can be called again to
 * refresh the shop.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class SoldOutCheck : MonoBehaviour
{
    [SerializeField]
    private GameObject noads;

    [SerializeField]
    private GameObject noadsSoldout;

    [SerializeField]
    private GameObject coinDouble;

    [SerializeField]
    private GameObject coinDoubleSoldolut;

    private void OnEnable()
    {
        Check();
    }

    /// <summary>
    /// ads 상태 체크
    /// </summary>
    public void Check()
    {
        if (PlayerInfo.Instance.myData.isRemoveADS)
        {
            noads.SetActive(false);
            noadsSoldout.SetActive(true);
        }
        else
        {
            noads.SetActive(true);
            noadsSoldout.SetActive(false);
        }

        if (PlayerInfo.Instance.myData.isCoinDouble)
        {
            coinDouble.SetActive(false);
            coinDoubleSoldolut.SetActive(true);
        }
        else
        {
            coinDouble.SetActive(true);
            coinDoubleSoldolut.SetActive(false);
        }
    }
}
