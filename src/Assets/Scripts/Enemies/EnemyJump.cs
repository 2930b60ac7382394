/*
 * When CheckEnemy(Direction.DOWN, -1) is false, the enemy plays its move animation and then drops
 * one spawn interval. AttackOver is always scheduled 1.6 s after the attack starts.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using System.Collections;

public class EnemyJump : EnemyBase
{
    protected override void AttackMotion()
    {
        if (!CheckEnemy(Direction.DOWN, -1))
        {
            StartCoroutine(MoveDownCoroutine());
        }

        Invoke("AttackOver", 1.6f);
    }

    IEnumerator MoveDownCoroutine()
    {
        anim.Play("Move");
        
        // Waits a frame so the animator has switched to "Move" before its normalized time is read.
        yield return null;

        while(true)
        {
            var info = anim.GetCurrentAnimatorStateInfo(0);

            // Treats the clip as done once 96% has played.
            if(info.normalizedTime >= 0.96f)
                break;

            yield return null;
        }

        // A relative move down by one row interval over 0.7 s. "Landing" starts 0.5 s in, before
        // the move ends.
        transform.DOMoveY(-EnemySpawnManager.Instance.interval, 0.7f).SetRelative();

        yield return new WaitForSeconds(0.5f);

        anim.Play("Landing");
    }
}
