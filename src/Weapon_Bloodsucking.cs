/*
 * Heals the owning ball and damages enemies it touches, and builds the weapon model. On each
 * collision with an object tagged "Enemy", the ball is healed and plays a red heal particle even
 * if the object has no EnemyBase. An enemy that has one is then hit, and by grade a pooled
 * "BloodItem" may appear at the first contact point. ModelGenerate puts one grade-indexed sprite
 * in the ball's right hand.
 */
using UnityEngine;

public class Weapon_Bloodsucking : WeaponBase
{

    protected override void CollisionAction(Collision2D col)
    {
        if (!col.gameObject.tag.Equals("Enemy"))
            return;
        
        // A fifth of MyDamage, truncated, with a floor of 1: MyDamage 12 gives (int)2.4 = 2, and
        // MyDamage 3 gives (int)0.6 = 0, raised to 1.
        int heal = Mathf.Max(1, (int)(myBall.MyDamage * 0.2f));
        myBall.AddHeal(heal);

        GameObject obj = Resources.Load<GameObject>("HealParticleRed");


        if (obj != null)
        {
            // Parented to the ball so the particle follows it.
            GameObject.Instantiate(obj, myBall.transform.position, Quaternion.identity, myBall.transform);

        }


        EnemyBase enemy = col.transform.GetComponent<EnemyBase>();

        if (enemy != null)
        {
            switch (myData.grade)
            {
                //기본형
                case 0:
                    enemy.Hit(damage);
                    break;

                case 1:
                    // Grade 1 spawns the item only when Hit returns true; grade 2 spawns one on
                    // every hit.
                    if(enemy.Hit(damage))
                    ObjectPoolManager.TryGetNextObject("BloodItem", col.contacts[0].point, Quaternion.identity);
                    break;

                case 2:
                    enemy.Hit(damage);
                    ObjectPoolManager.TryGetNextObject("BloodItem", col.contacts[0].point, Quaternion.identity);
                   
                    break;
            }

          
        }
    }

    protected override void ModelGenerate()
    {
        Sprite weaponSprite = null;

        // When grade is past the end of gameSprite, the sprite stays null and the renderer is
        // created without an image.
        if (myData.baseData.gameSprite.Length > myData.grade)
        {
            weaponSprite = myData.baseData.gameSprite[myData.grade];
        }



        GameObject weaponObj = new GameObject("Weapon");
        Transform weaponTrans = weaponObj.transform;
        weaponTrans.SetParent(myBall.rightHandTrans);
        weaponTrans.localPosition = Vector3.zero;
        weaponTrans.localRotation = Quaternion.identity;
        weaponTrans.localScale = Vector3.one;

        SpriteRenderer spriteRenderer = weaponObj.AddComponent<SpriteRenderer>();

        spriteRenderer.sortingLayerID = SortingLayer.NameToID("Objects");

        spriteRenderer.sortingOrder = 10;
        spriteRenderer.sprite = weaponSprite;

        myObjList.Add(weaponObj);
    }


}
