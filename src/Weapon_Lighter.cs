/*
 * Hits a living enemy; when Hit returns false, it queues a burn for the next enemy turn of max(1,
 * damage × (0.3 + 0.2 × grade)) truncated, so damage 10 at grade 1 burns for 5.
 */
using UnityEngine;

public class Weapon_Lighter : WeaponBase
{
    protected override void CollisionAction(Collision2D col)
    {
        if (!col.gameObject.tag.Equals("Enemy"))
            return;

        EnemyBase enemy = col.transform.GetComponent<EnemyBase>();
        if (enemy == null || enemy.IsDie)
            return;

        int damage = this.damage;
        if (enemy.Hit(damage))
            return;

        int burn = Mathf.Max(1, (int)(damage * (0.3f + 0.2f * myData.grade)));
        GameLogic.Instance.AddNextEnemyTurn(() =>
        {
            if (enemy != null && !enemy.IsDie)
                enemy.Hit(burn);
        });
    }
}
