/*
 * On enemy contact deals damage plus damage × grade / 2 in integer math, so damage 5 at grade 1
 * gives 5 + 2 = 7.
 */
using UnityEngine;

public class Weapon_Ball : WeaponBase
{
    protected override void CollisionAction(Collision2D col)
    {
        if (!col.gameObject.tag.Equals("Enemy"))
            return;

        EnemyBase enemy = col.transform.GetComponent<EnemyBase>();
        if (enemy != null && !enemy.IsDie)
        {
            int damage = this.damage;
            enemy.Hit(damage + damage * myData.grade / 2);
        }
    }
}
