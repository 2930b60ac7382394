/*
 * Fire spawns 1 + grade Triforce copies at the ball, fanned 20° apart around the shot direction
 * −normalVec, so three copies turn −20°, 0° and 20°; each is fired with the ball's damage.
 */
using UnityEngine;

public class Weapon_Triforce : WeaponBase
{
    public override void Fire(float strength, Vector3 normalVec, Vector3 controlVec)
    {
        GameObject triforcePrefab = Resources.Load<GameObject>("Triforce");

        int count = 1 + myData.grade;
        int damage = this.damage;
        for (int i = 0; i < count; i++)
        {
            float angle = (i - (count - 1) * 0.5f) * 20f;
            GameObject obj = GameObject.Instantiate(triforcePrefab, myBall.transform.position, Quaternion.identity);
            obj.transform.up = -normalVec;
            obj.transform.Rotate(0f, 0f, angle);
            obj.GetComponent<Triforce>().Fire(damage);
        }
    }
}
