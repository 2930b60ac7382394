/*
 * Lets a weapon card be dragged onto an equip slot. Pointer down shows UI_Weapon's floating
 * selected-weapon slot at the pointer, dragging moves it, and pointer up equips the weapon if a
 * target slot was recorded, then hides the floating slot. Only one pointer is tracked at a time,
 * through pointerId, so other touches are ignored.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class WeaponSlotDrag : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    WeaponSlot mySlot;

    /// <summary>
    /// -99 means no pointer is tracking; any other value is the id of the touch that owns the drag.
    /// </summary>
    int pointerId = -99;

    private void Awake()
    {
        mySlot = GetComponentInParent<WeaponSlot>();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (pointerId != -99)
            return;

        UI_Weapon.Instance.SetSelectWeapon(mySlot.myData);
        UI_Weapon.Instance.SetSelectWeaponSlotActive(true);
        UI_Weapon.Instance.SetSelectWeaponSlotAnchroedPosition(eventData.position);

        pointerId = eventData.pointerId;
      
        // Starting a drag ends any weapon preview.
        UI_Weapon.Instance.PreviewOff();
       
        WeaponSlotManager.Instance.PreviewModeOff();
        AudioManager.Instance.PlaySFX("ui_menu_button_beep_10");
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (eventData.pointerId != pointerId)
            return;

        UI_Weapon.Instance.SetSelectWeaponSlotAnchroedPosition(eventData.position);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (eventData.pointerId != pointerId)
            return;

        // A non-null prevSelected means the pointer was released over an equip slot; otherwise the
        // drag ends without equipping.
        if (UI_Weapon.Instance.weaponSelectedSlot.prevSelected != null)
        {
            UI_Weapon.Instance.EquipWeapon();

            // Equipping during the tutorial moves it to the use-weapon step, saves that state and
            // re-enables weapon scrolling.
            if (PlayerInfo.Instance.myData.isTutorialPlaying)
            {
                PlayerInfo.Instance.myData.isTutorialGoWeapon = false;
                PlayerInfo.Instance.myData.isTutorialUseWeapon = true;
                PlayerInfo.Instance.myData.isTutorialPlaying = false;
                PlayerInfo.Instance.SaveData();

                if (TutorialManager.Instance)
                    TutorialManager.Instance.NowTutorialOff();

                UI_Weapon.Instance.weaponScrollRect.enabled = true;
            }
        }

        UI_Weapon.Instance.weaponSelectedSlot.Clear();
        UI_Weapon.Instance.SetSelectWeaponSlotActive(false);
        Reset();
    }

    void Reset()
    {
        pointerId = -99;
    }
}
