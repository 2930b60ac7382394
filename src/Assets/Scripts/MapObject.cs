/*
 * Item box: when a ball enters its trigger during the player's turn, it picks a random ITEM-type
 * weapon, shows it in the new-item popup, plays a particle and destroys itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapObject : MonoBehaviour
{
    public EMapObject myId;

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (myId != EMapObject.ItemBox || col.gameObject.GetComponent<BallBase>() == null || !GameLogic.Instance.isPlayerTurn)
            return;

        List<EWeapon> items = new List<EWeapon>();
        foreach (WeaponData data in WeaponDataManager.Instance.weaponDataList)
        {
            if (data.weaponGetType == EGetType.ITEM)
                items.Add(data.id);
        }

        GameManager.Instance.DestroyParticle(transform.position);
        UIGameManager.Instance.newItemPopup.gameObject.SetActive(true);
        // The index covers 0..Count-1; an empty list would make this throw.
        UIGameManager.Instance.newItemPopup.SetItem(items[Random.Range(0, items.Count)]);
        Destroy(gameObject);
    }
}
