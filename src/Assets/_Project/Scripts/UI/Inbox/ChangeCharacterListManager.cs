/*
 * Builds sixteen character slots from a prefab, one for each ECharacter value 0 to 15, and
 * refreshes them whenever the list is shown again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChangeCharacterListManager : MonoBehaviour
{
    [SerializeField]
    private GameObject slotSrc;

    [SerializeField]
    private Transform listTrans;

    bool isFirst = true;

    List<ChangeCharSlot> changeSlotList = new List<ChangeCharSlot>();

    void Awake()
    {
        int count = 16;

        for (int i = 0; i < count; i++)
        {
            GameObject clone = GameObject.Instantiate(slotSrc, listTrans);
            ChangeCharSlot cs = clone.GetComponent<ChangeCharSlot>();
            MyInventoryCharacter mic = InventoryManager.Instance.GetInventoryCharacterData((ECharacter)i);
            cs.myManager = this;
            cs.SetCharacterInfo(mic);

            changeSlotList.Add(cs);
        }
    }

    private void OnEnable()
    {
        // Awake runs before the first OnEnable and has just filled the slots, so only later
        // enables refresh them.
        if (isFirst)
        {
            isFirst = false;
            return;
        }

        foreach (ChangeCharSlot item in changeSlotList)
        {
            item.RefreshMySlot();
        }

    }
}
