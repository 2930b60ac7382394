/*
 * Builds the scrolling weapon list: one slot from the template for each of the twelve weapon
 * types, in the order listed in Awake, filled with inventory data. Refresh updates every slot,
 * while PreviewModeOn and PreviewModeOff hide all but one slot for the weapon preview and later
 * restore the list and its scroll position. The static Instance lets other screens reach it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class WeaponSlotManager : MonoBehaviour
{
    public static WeaponSlotManager Instance;

    /// <summary>
    /// 소스 슬롯
    /// </summary>
    [SerializeField]
    private GameObject slotSrc;

    /// <summary>
    /// 소스로 파생된 슬롯들이 부모로 둘 대상
    /// </summary>
    [SerializeField]
    private RectTransform contentPivot;

    private List<WeaponSlot> weaponSlotList = new List<WeaponSlot>();
    private List<EWeapon> weaponTypeList = new List<EWeapon>();

    /// <summary>
    /// -9999 means no scroll position is saved.
    /// </summary>
    private float prevPosY = -9999f;

    private void Awake()
    {
        Instance = this;
        // Without a template no slots are built and Refresh does nothing, but Instance is still
        // set.
        if (slotSrc == null)
            return;

        weaponTypeList.Add(EWeapon.Explosion);
        weaponTypeList.Add(EWeapon.Lightning);
        weaponTypeList.Add(EWeapon.Ball);
        weaponTypeList.Add(EWeapon.Lighter);
        weaponTypeList.Add(EWeapon.BloodSucking);
        weaponTypeList.Add(EWeapon.Meteor);
        weaponTypeList.Add(EWeapon.Triforce);
        weaponTypeList.Add(EWeapon.Tank_Misiile);
        weaponTypeList.Add(EWeapon.OnePunch);
        weaponTypeList.Add(EWeapon.Tank_Laser);
        weaponTypeList.Add(EWeapon.Knife);
        weaponTypeList.Add(EWeapon.Trident);
        



        // 무기 리스트 만듬
        for (int i = 0; i < weaponTypeList.Count; i++)
        {
            GameObject go = Instantiate(slotSrc, contentPivot);
            WeaponSlot slot = go.GetComponent<WeaponSlot>();

            // 무기의 ID 값으로 인벤토리 무기 데이터를 가져옴
            MyInventoryWeapon weaponData = InventoryManager.Instance.GetInventoryWeaponData(weaponTypeList[i]);
            slot.SetWeapon(weaponData);
            weaponSlotList.Add(slot);
        }
    }

    private void OnEnable()
    {
        Refresh();
    }

    public void Refresh()
    {
        foreach (WeaponSlot slot in weaponSlotList)
        {
            slot.RefreshInfo();
            slot.RefreshData();
        }
    }

    public void PreviewModeOn(WeaponSlot selectSlot)
    {
        // Saves the scroll position, then moves the content to y 0 after a 0.05 s delay.
        prevPosY = contentPivot.anchoredPosition.y;
        contentPivot.DOAnchorPosY(0, 0.3f).SetDelay(0.05f);

        foreach (WeaponSlot slot in weaponSlotList)
        {
            if (slot == selectSlot)
                continue;

            slot.gameObject.SetActive(false);
        }

        AudioManager.Instance.PlaySFX("ui_preview_on");
    }

    public void PreviewModeOff()
    {
        foreach (WeaponSlot slot in weaponSlotList)
        {
            if (!slot.gameObject.activeSelf)
                slot.gameObject.SetActive(true);
        }

        // Stops a running preview scroll before moving back: a list left at y 850 returns there in
        // 0.4 s, and with nothing saved it stays put.
        contentPivot.DOKill();
        if (prevPosY != -9999f)
        {
            contentPivot.DOAnchorPosY(prevPosY, 0.4f).SetDelay(0.1f);
        }
        // Reset so a second call does not move the list again.
        prevPosY = -9999f;
    }
}
