/*
 * Instead of making a sprite, enlarges the ball by 1.5 + 0.25 × grade (2× at grade 2) and restores
 * the saved scale on delete.
 */
using UnityEngine;

public class Weapon_Giant : WeaponBase
{
    private Vector3 originalScale;

    protected override void ModelGenerate()
    {
        originalScale = myBall.transform.localScale;
        myBall.transform.localScale = originalScale * (1.5f + 0.25f * myData.grade);
    }

    protected override void ModelDelete()
    {
        myBall.transform.localScale = originalScale;
        base.ModelDelete();
    }
}
