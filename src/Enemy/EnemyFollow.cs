/*
 * An enemy that rushes the player. Each Action pushes it toward the player's current position with
 * a force reapplied every physics step for a random 0.7 to 1.1 seconds, then calls ActionOver.
 * Touching the player deals MyDamage through HitPlayer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyFollow : EnemyBase
{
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
            Vector3 dir = targetTrans.position - transform.position;
            dir.z = 0;

            rigidbody2D.AddForce(dir.normalized * moveSpeed * 1000, ForceMode2D.Force);
            totalTime += Time.fixedDeltaTime;

            // Velocity is not cleared here, so the enemy keeps its momentum after the push ends.
            if (totalTime > duration)
            {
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
}
