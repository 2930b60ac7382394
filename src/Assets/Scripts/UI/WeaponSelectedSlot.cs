/*
 * Tracks which equipped-weapon slots overlap this object through 2D trigger contacts and
 * highlights the nearest, exposing it as prevSelected to UI_Weapon and WeaponEquipSelectSlot.
 * Entering, leaving and any change of anchored position each rerun the nearest check, and Clear
 * drops both the contacts and the highlight.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WeaponSelectedSlot : MonoBehaviour
{
    private RectTransform myRectTransform;

    private Vector3 prevPosition;

    /// <summary>
    /// Weapon being dragged, set by UI_Weapon.SetSelectWeapon.
    /// </summary>
    public MyInventoryWeapon selectedData;

    public WeaponEquipSelectSlot prevSelected { get; private set; }

    /// <summary>
    /// Overlapping colliders; the membership checks keep a repeated enter or exit from rerunning
    /// the check.
    /// </summary>
    private HashSet<Collider2D> colCheck = new HashSet<Collider2D>();
    private void Awake()
    {
        myRectTransform = GetComponent<RectTransform>();
        prevSelected = null;
    }

    public void Clear()
    {
        colCheck.Clear();

        if(prevSelected != null)
        {
            prevSelected.UnSelect();
        }
        prevSelected = null;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (!colCheck.Contains(other))
        {
            colCheck.Add(other);
            NearCheck();
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (colCheck.Contains(other))
        {
            colCheck.Remove(other);
            NearCheck();
        }
    }

    private void LateUpdate()
    {
        // Movement alone can change which overlapping slot is nearest, so the position is compared
        // every frame.
        if(prevPosition != myRectTransform.anchoredPosition3D)
        {
            NearCheck();
        }

        prevPosition = myRectTransform.anchoredPosition3D;
    }

    private void NearCheck()
    {
        if(colCheck.Count <= 0)
        {
            if (prevSelected != null)
            {
                prevSelected.UnSelect();
                prevSelected = null;
            }
            return;
        }

        // Picks the collider whose world position has the smallest squared distance; skipping the
        // root keeps the same order.
        float min = Mathf.Infinity;
        Collider2D target = null;
        foreach(Collider2D _col in colCheck)
        {
            Vector3 dir = this.transform.position - _col.transform.position;
            float dist = dir.sqrMagnitude;
            if(min > dist)
            {
                min = dist;
                target = _col;
            }
        }

        if(target == null)
        {
            return;
        }

        WeaponEquipSelectSlot targetSlot = target.GetComponent<WeaponEquipSelectSlot>();
        if(targetSlot != prevSelected)
        {
            if (prevSelected)
            {
                prevSelected.UnSelect();
            }

            targetSlot.Select();
            prevSelected = targetSlot;
        }
    }
}
