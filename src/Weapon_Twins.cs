/*
 * Each Fire flips isSecond, which PlayerBall checks before ending a turn.
 */
using UnityEngine;

public class Weapon_Twins : WeaponBase
{
    public bool isSecond = true;

    public override void Fire(float strength, Vector3 normalVec, Vector3 controlVec)
    {
        isSecond = !isSecond;
    }
}
