/*
 * One of the three equipped-weapon slots, handling press, drag and release to move or remove its
 * weapon. Pressing a filled slot puts its weapon into UI_Weapon's floating panel at the pointer,
 * dragging moves the panel, and releasing writes the result into PlayerInfo's weapon fields, with
 * WeaponSelectedSlot deciding which slot lies under the panel. Select and UnSelect switch the
 * outline highlight that WeaponSelectedSlot drives.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class WeaponEquipSelectSlot : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    [SerializeField]
    private Image outLineImage;

    [SerializeField]
    private GameObject glowObj;

    public WeaponInfo weaponInfo;

    /// <summary>
    /// 0, 1 or 2, set by UI_Weapon.EquippedWeaponSlotRefresh; picks which PlayerInfo weapon field
    /// this slot reads and writes.
    /// </summary>
    public int index;
    
    /// <summary>
    /// -99 means no press is in progress; otherwise it holds the pressing pointer's id, so a second
    /// finger can neither start nor end the drag.
    /// </summary>
    private int pointerId = -99;

    private void Awake()
    {
        // Falls back to a WeaponInfo on the same object when none is assigned in the Inspector.
        if (weaponInfo == null)
        {
            weaponInfo = GetComponent<WeaponInfo>();
        }
    }

    /// <summary>
    /// 선택해제 처리
    /// </summary>
    public void UnSelect()
    {
        // The outline returns to the weapon's grade colour, or grey for an empty slot; a grade
        // outside 0 to 2 keeps the current colour.
        if (weaponInfo.myData != null)
        {
            switch (weaponInfo.myData.grade)
            {
                case 0:
                    outLineImage.color = ConstValue.FirstGradeColor;
                    break;
                case 1:
                    outLineImage.color = ConstValue.SecondGradeColor;
                    break;
                case 2:
                    outLineImage.color = ConstValue.ThirdGradeColor;
                    break;
            }
        }
        else
        {
            outLineImage.color = new Color(0.3f, 0.3f, 0.3f, 1f);
        }

        glowObj.SetActive(false);
    }

    /// <summary>
    /// 선택처리
    /// </summary>
    public void Select()
    {
        outLineImage.color = Color.white;
        glowObj.SetActive(true);
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        if (pointerId != -99)
            return;

        if (weaponInfo.myData != null)
        {
            UI_Weapon.Instance.SetSelectWeapon(weaponInfo.myData);
            UI_Weapon.Instance.SetSelectWeaponSlotActive(true);
            UI_Weapon.Instance.SetSelectWeaponSlotAnchroedPosition(eventData.position);

            AudioManager.Instance.PlaySFX("ui_menu_button_beep_10");
        }
            
        // The id is recorded even for an empty slot, so its release still runs the refreshes.
        pointerId = eventData.pointerId;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (eventData.pointerId != pointerId)
            return;

        if (weaponInfo.myData != null)
        {
            UI_Weapon.Instance.SetSelectWeaponSlotAnchroedPosition(eventData.position);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (eventData.pointerId != pointerId)
            return;


        // First clears this slot's field; if another slot is highlighted, that slot's weapon comes
        // here and EquipWeapon places the dragged one there. With A in slot 0 and B in slot 1,
        // dragging 0 onto 1 leaves B in 0 and A in 1; onto an empty slot A moves and 0 stays
        // empty; onto itself A is written back.
        if (weaponInfo.myData != null)
        {
            // 장착 해제 함
            switch (index)
            {
                case 0:
                    PlayerInfo.Instance.myData.myFirstWeapon = EWeapon.NONE;
                    break;
                case 1:
                    PlayerInfo.Instance.myData.mySecondWeapon = EWeapon.NONE;
                    break;
                case 2:
                    PlayerInfo.Instance.myData.myThirdWeapon = EWeapon.NONE;
                    break;
            }

            if (UI_Weapon.Instance.weaponSelectedSlot.prevSelected != null)
            {
                if (UI_Weapon.Instance.weaponSelectedSlot.prevSelected.weaponInfo.myData != null)
                {
                    switch (index)
                    {
                        case 0:
                            PlayerInfo.Instance.myData.myFirstWeapon = UI_Weapon.Instance.weaponSelectedSlot.prevSelected.weaponInfo.myData.baseData.id;
                            break;
                        case 1:
                            PlayerInfo.Instance.myData.mySecondWeapon = UI_Weapon.Instance.weaponSelectedSlot.prevSelected.weaponInfo.myData.baseData.id;
                            break;
                        case 2:
                            PlayerInfo.Instance.myData.myThirdWeapon = UI_Weapon.Instance.weaponSelectedSlot.prevSelected.weaponInfo.myData.baseData.id;
                            break;
                    }
                }
                
                UI_Weapon.Instance.EquipWeapon();
            }
            else
            {
                // Dropped with no slot highlighted, so the weapon is unequipped.
                weaponInfo.SetWeaponData(null);

                switch (index)
                {
                    case 0:
                        PlayerInfo.Instance.myData.myFirstWeapon = EWeapon.NONE;
                        break;
                    case 1:
                        PlayerInfo.Instance.myData.mySecondWeapon = EWeapon.NONE;
                        break;
                    case 2:
                        PlayerInfo.Instance.myData.myThirdWeapon = EWeapon.NONE;
                        break;
                }
            }

          
            // Clear the highlight and hide the floating panel before the next drag.
            UI_Weapon.Instance.weaponSelectedSlot.Clear();
            UI_Weapon.Instance.SetSelectWeaponSlotActive(false);
        }
        
        // These refreshes run on every release, including from an empty slot.
        WeaponSlotManager.Instance.Refresh();
        UI_Weapon.Instance.EquippedWeaponSlotRefresh();

        // Ready for the next press.
        pointerId = -99;
    }

}
