/*
 * Enemy contact strikes random enemies from EnemySpawnManager: 3 at grade 1, 5 at grade 2 and 2 at
 * any other grade. Each struck enemy takes the ball's damage and a burst of 10 particles.
 */
using UnityEngine;

public class Weapon_Lightning : WeaponBase
{
    protected override void CollisionAction(Collision2D col)
    {
        if (!col.gameObject.tag.Equals("Enemy"))
            return;

        int count = 2;
        switch (myData.grade)
        {
            case 1:
                count = 3;
                break;
            case 2:
                count = 5;
                break;
        }

        int damage = this.damage;
        foreach (EnemyBase enemy in EnemySpawnManager.Instance.GetRandomEnemies(count))
        {
            GameManager.Instance.LightningBoltParticleEmit(enemy.transform.position, 10);
            enemy.Hit(damage);
        }
    }
}
