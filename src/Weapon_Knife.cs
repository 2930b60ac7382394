/*
 * Each enemy contact starts its own coroutine that hits 1 + grade times, 0.12 s apart, with a
 * pooled effect at a random angle each time. The damage is fixed when the coroutine starts, and
 * hits are skipped once the enemy dies or is destroyed.
 */
using UnityEngine;
using System.Collections;

public class Weapon_Knife : WeaponBase
{
    protected override void CollisionAction(Collision2D col)
    {
        if (!col.gameObject.tag.Equals("Enemy"))
            return;

        EnemyBase enemy = col.transform.GetComponent<EnemyBase>();
        if (enemy != null)
            StartCoroutine(Hit(enemy));
    }

    private IEnumerator Hit(EnemyBase enemy)
    {
        WaitForSeconds wait = new WaitForSeconds(8 * 0.015f);
        int count = 1 + myData.grade;
        int damage = this.damage;

        for (int i = 0; i < count; i++)
        {
            if (enemy != null && !enemy.IsDie)
            {
                ObjectPoolManager.TryGetNextObject("ZOROFX", enemy.transform.position, Quaternion.Euler(0f, 0f, Random.Range(0f, 360f)));
                enemy.Hit(damage);
            }
            yield return wait;
        }
    }
}
