/*
 * Base for weapons added to the same object as a BallBase. SetData caches the ball and data and
 * builds a model only when data, baseData and ball all exist; OnDisable removes the model under
 * the same test. Collisions reach CollisionAction only under that test and only when GameLogic is
 * absent or reports the player's turn. Damage always reads the ball's current MyDamage, or 0 when
 * there is no ball.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponBase : MonoBehaviour
{
    protected BallBase myBall;

    public MyInventoryWeapon myData { get; private set; }

    protected List<GameObject> myObjList = new List<GameObject>();

    protected int damage
    {
        get
        {
            if (myBall == null)
            {
                return 0;
            }
            return myBall.MyDamage;
        }
    }

    public void SetData(MyInventoryWeapon data)
    {
        myBall = GetComponent<BallBase>();
        myData = data;

        if (myData == null || myData.baseData == null || myBall == null)
        {
            return;
        }

        ModelGenerate();
    }

    public virtual void Fire(float strength, Vector3 normalVec, Vector3 controlVec)
    {

    }

    protected virtual void ModelGenerate()
    {
        Sprite weaponSprite = null;

        // The grade indexes the sprite array, so grade 2 needs at least three sprites; otherwise
        // the weapon object is still made, with no sprite.
        if (myData.baseData.gameSprite != null && myData.baseData.gameSprite.Length > myData.grade)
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

        // Subclasses such as Weapon_Fan take the last entry of this list, and ModelDelete destroys
        // everything in it.
        myObjList.Add(weaponObj);
    }

    protected virtual void ModelDelete()
    {
        for (int i = 0; i < myObjList.Count; i++)
        {
            if (myObjList[i] != null)
            {
                Destroy(myObjList[i]);
            }
        }

        myObjList.Clear();
    }

    protected virtual void CollisionAction(Collision2D col)
    {

    }

    /// <summary>
    /// ModelDelete runs only from here, so calling SetData again while enabled adds a second model.
    /// </summary>
    protected virtual void OnDisable()
    {
        if (myData != null && myData.baseData != null && myBall != null)
        {
            ModelDelete();
        }
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        if (myData == null || myData.baseData == null || myBall == null)
        {
            return;
        }

        if (GameLogic.Instance != null && !GameLogic.Instance.isPlayerTurn)
        {
            return;
        }

        CollisionAction(col);
    }
}
