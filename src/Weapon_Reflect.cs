/*
 * Sets the ball's isReflectMode while the weapon model exists and clears it before the model is
 * deleted.
 */
using UnityEngine;

public class Weapon_Reflect : WeaponBase
{
    protected override void ModelGenerate()
    {
        base.ModelGenerate();
        myBall.isReflectMode = true;
    }

    protected override void ModelDelete()
    {
        myBall.isReflectMode = false;
        base.ModelDelete();
    }
}
