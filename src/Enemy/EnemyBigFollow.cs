/*
 * An enemy that lunges at the player and splits when it dies. Each Action pushes it toward the
 * player with a force reapplied every physics step for 0.7 to 1.1 seconds, then stops it dead and
 * calls ActionOver. Before dying it spawns one spawnAfterDie enemy at each spawns point. Each
 * spawned enemy is registered with the spawn manager and the edge indicators and given this
 * enemy's maximum HP.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyBigFollow : EnemyBase
{
    [SerializeField] private EEnemy spawnAfterDie;
    [SerializeField] private Transform[] spawns; 

    private float moveSpeed = 2f;


    public override void Action()
    {
        StartCoroutine(MoveToPlayer());
    }

    IEnumerator MoveToPlayer()
    {
        WaitForFixedUpdate wait = new WaitForFixedUpdate();
        float totalTime = 0f;
        float duration = Random.Range(0.7f, 1.1f);
        Transform targetTrans = GameLogic.Instance.NowPlayerTrans;

        while (true)
        {
            // The direction is recomputed each step from the player's transform, so the push
            // tracks a moving player.
            Vector3 dir = targetTrans.position - transform.position;
            dir.z = 0;

            float dist = dir.magnitude;
            rigidbody2D.AddForce(dir.normalized * moveSpeed * 1000, ForceMode2D.Force);
            totalTime += Time.fixedDeltaTime;

            if (totalTime > duration)
            {
                rigidbody2D.velocity = Vector2.zero;
                break;
            }

            yield return wait;
        }

        ActionOver();
    }

    protected override void CollisionAction(Collision2D other)
    {
        HitPlayer(other, MyDamage);
    }

    protected override void DieBefore()
    {
        for (int i = 0; i < spawns.Length; i++)
        {
            EnemyData newData = EnemyDataManager.Instance.GetEnemyData(spawnAfterDie);
            GameObject newEnemyObject = GameObject.Instantiate(newData.enemyPrefabSrc, spawns[i].position, Quaternion.identity);
            EnemyBase newEnemy = newEnemyObject.GetComponent<EnemyBase>();
            EnemySpawnManager.Instance.AddEnemiesList(newEnemy);
            EnemiesPositionHelper.Instance.AddNewEnemy(newEnemy);
            newEnemy.SetHp(myHpMax);
        }
    }
}
