/*
 * Drops a fire attack at the bottom edge of this enemy's collider unless CheckEnemy(DOWN, -1)
 * returns true. AttackOver runs one second later either way.
 */
using UnityEngine;
public class EnemyFire : EnemyBase
{
    [SerializeField]
    private GameObject attackEffect;

    private BoxCollider2D myCollider2D;

    protected override void Awake()
    {
        base.Awake();
        myCollider2D = GetComponentInChildren<BoxCollider2D>();
    }

    protected override void AttackMotion()
    {

        if (!CheckEnemy(Direction.DOWN, -1))
        {
            GameObject attackObj = Instantiate(attackEffect, transform.position - new Vector3(0, myCollider2D.size.y / 2, 0), Quaternion.identity);
            EnemyAttack enemyAttack = attackObj.GetComponent<EnemyAttack>();
            // Integer Random.Range excludes 13, so at level 2 the damage is 16 to 24.
            enemyAttack.damage = EnemySpawnManager.Instance.LEVEL * Random.Range(8, 13);
        }
        Invoke("AttackOver", 1f);
    }
}
