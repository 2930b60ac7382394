/*
 * On each AttackMotion, unless CheckEnemy(Direction.DOWN, -1) is true, spawns the attack effect at
 * the bottom edge of its box collider, then schedules AttackOver after 1 s.
 */
using UnityEngine;

public class EnemyNormal : EnemyBase
{
    [SerializeField]
    GameObject attackEffect;

    BoxCollider2D myCollider2D;

	protected override void Awake()
	{
		base.Awake();
		myCollider2D = GetComponentInChildren<BoxCollider2D>();
	}

    protected override void AttackMotion()
    {
        if (!CheckEnemy(Direction.DOWN, -1))
        {
            // Drops the effect by half the collider height: a size.y of 1 puts it 0.5 below the
            // enemy.
            Instantiate(attackEffect, transform.position - new Vector3(0, myCollider2D.size.y / 2, 0), Quaternion.identity);
        }

        Invoke("AttackOver", 1);
    }
}
