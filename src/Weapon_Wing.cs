/*
 * Attaches a "Wing" prefab under the ball's model and destroys it in ModelDelete. Fire multiplies
 * the ball's velocity by 1.5 and halves its linear drag.
 */
using UnityEngine;


public class Weapon_Wing : WeaponBase
{
    private GameObject wingObj;

    protected override void ModelDelete()
    {
        if (wingObj)
        {
            GameObject.Destroy(wingObj);	
        }
    }

    protected override void ModelGenerate()
    {
        GameObject wingPrefab = Resources.Load<GameObject>("Wing");

        wingObj = GameObject.Instantiate(wingPrefab, this.transform.position, Quaternion.identity, myBall.modelTrans) as GameObject;
        wingObj.transform.localPosition = Vector3.zero;
        wingObj.transform.localRotation = Quaternion.identity;


    }

    public override void Fire(float strength, Vector3 normalVec, Vector3 controlVec)
    {
        // The effects compound and this class never restores them: drag 1 becomes 0.5, then 0.25
        // after a second Fire.
        myBall.rigidbody2D.velocity = myBall.rigidbody2D.velocity * 1.5f;
        myBall.rigidbody2D.drag = myBall.rigidbody2D.drag* 0.5f;

    }
}
