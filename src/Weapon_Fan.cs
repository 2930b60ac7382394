/*
 * Moves the base weapon sprite under the ball's model, keeping its local pose, and spins it at
 * −720° per second in scaled time. Enemy contact deals half damage, at least 1, so damage 3 deals
 * 1.
 */
using UnityEngine;

public class Weapon_Fan : WeaponBase
{
    protected override void ModelGenerate()
    {
        base.ModelGenerate();

        GameObject fanObj = myObjList[myObjList.Count - 1];
        fanObj.transform.SetParent(myBall.modelTrans, false);

        RotateZ rotate = fanObj.AddComponent<RotateZ>();
        rotate.isUnscaleTime = false;
        rotate.rotatePerSec = -720f;
        rotate.isRotate = true;
    }

    protected override void CollisionAction(Collision2D col)
    {
        if (!col.gameObject.tag.Equals("Enemy"))
            return;

        EnemyBase enemy = col.transform.GetComponent<EnemyBase>();
        if (enemy != null && !enemy.IsDie)
            enemy.Hit(Mathf.Max(1, damage / 2));
    }
}
