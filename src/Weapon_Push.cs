/*
 * Pushes a living enemy one grid interval away from the ball over 0.2 s, along whichever axis of
 * the ball-to-enemy offset is larger. No push happens when CheckEnemy returns true for that
 * direction.
 */
using UnityEngine;
using DG.Tweening;

public class Weapon_Push : WeaponBase
{
    protected override void CollisionAction(Collision2D col)
    {
        if (!col.gameObject.tag.Equals("Enemy"))
            return;

        EnemyBase enemy = col.transform.GetComponent<EnemyBase>();
        if (enemy == null || enemy.IsDie)
            return;

        Vector3 diff = enemy.transform.position - myBall.transform.position;
        Direction dir;
        Vector3 step;
        // Ties go vertical, so an offset of (1, −1) pushes DOWN.
        if (Mathf.Abs(diff.x) > Mathf.Abs(diff.y))
        {
            dir = diff.x > 0 ? Direction.RIGHT : Direction.LEFT;
            step = diff.x > 0 ? Vector3.right : Vector3.left;
        }
        else
        {
            dir = diff.y > 0 ? Direction.UP : Direction.DOWN;
            step = diff.y > 0 ? Vector3.up : Vector3.down;
        }

        if (!enemy.CheckEnemy(dir))
        {
            enemy.transform.DOMove(step * EnemySpawnManager.Instance.interval, 0.2f).SetRelative(true);
        }
    }
}
