/*
 * Builds one slot per weapon whose get type is ITEM, and replays an opening animation each time
 * the panel is enabled. Awake reads the weapon data once, so the slots reflect the data as it was
 * then. OnEnable fades the canvas group in and bounces the panel from 0.6 to full scale over 0.2
 * seconds. It also has each slot refresh its equipped look.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class ItemListManager : MonoBehaviour
{
    [SerializeField] private GameObject slotSrc;
    [SerializeField] private Transform parentTrans;
    [SerializeField] private CanvasGroup myCanvasGroup;
    [SerializeField] private Transform panelTrans;
    private List<EWeapon> weaponTypeList = new List<EWeapon>();
    private List<ItemListSlot> itemSlotList = new List<ItemListSlot>();

    void Awake()
    {
        List<WeaponData> list = WeaponDataManager.Instance.weaponDataList;

        // The loop starts at index 1, so the first entry in the list never gets a slot.
        for (int i = 1; i < list.Count; i++)
        {
            if (list[i].weaponGetType == EGetType.ITEM)
            {
                weaponTypeList.Add(list[i].id);
            }
        }

        for (int i = 0; i < weaponTypeList.Count; i++)
        {
            GameObject slot = Instantiate(slotSrc, parentTrans);
            ItemListSlot itemSlot = slot.GetComponent<ItemListSlot>();
            itemSlot.SetItemData(WeaponDataManager.Instance.GetWeaponData(weaponTypeList[i]));
            itemSlotList.Add(itemSlot);
        }
    }

    private void OnEnable()
    {
        myCanvasGroup.alpha = 0;
        myCanvasGroup.DOFade(1, 0.2f);
        panelTrans.localScale = Vector3.one * 0.6f;
        panelTrans.DOScale(1, 0.2f).SetEase(Ease.OutBounce);

        for (int i = 0; i < itemSlotList.Count; i++)
        {
            itemSlotList[i].Check();
        }
    }
}
