/*
 * An enemy that switches between two actions each turn. The hide action makes it invisible and
 * turns off its collider. It then raises six spikes one after another on a line toward the player.
 * The show action turns the collider back on, plays the "Gen" animation and makes it visible
 * again. Both actions play the particle system for their duration and call ActionOver. The extra
 * data is one float: 0 means it is hidden and will show next, and 1 means it will hide next.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using DG.Tweening;

public class EnemyLurker : EnemyBase
{
    [SerializeField]
    GameObject projectileSpikeSrc;
    [SerializeField]
    Transform[] shootDirs;
    [SerializeField]
    Animator bodyAnim;

    bool isMoveTurn = false;
    
    [SerializeField]
    ParticleSystem ps;

    List<EnemyProjectile> projectileList = new List<EnemyProjectile>();

    float moveSpeed = 3;

    public override void Action()
    {
        if(isMoveTurn)
        {
            StartCoroutine(Show());
        }
        else
        {
            StartCoroutine(HideAndAttack());
        }

        // Flipped after the coroutine starts, so the next call runs the other action.
        isMoveTurn = !isMoveTurn;
    }

    IEnumerator HideAndAttack()
    {
        isInvisible = true;

        collider2D.enabled = false;

        var wait = new WaitForFixedUpdate();

        if(bodyAnim)
        {
            bodyAnim.Play("Hide");
        }
        if(ps)
        {
            ps.Play();
        }

        yield return new WaitForSeconds(1.2f);

        if(ps)
        {
            ps.Stop();
        }

        // The direction to the player, flattened to the 2D plane and normalized, so the spikes are
        // evenly spaced.
        var dir = GameLogic.Instance.NowPlayerTrans.position - transform.position;
        dir.z = 0;
        dir.Normalize();

        for(int i = 0; i < 6; i++)
        {
            // Spikes sit at 0.4, 1.0, 1.6, 2.2, 2.8 and 3.4 units along dir, for i from 0 to 5.
            var spawnPos = transform.position + dir*i*0.6f + dir*0.4f;

            var obj = Instantiate(projectileSpikeSrc, spawnPos, Quaternion.identity);

            var attack = obj.GetComponent<EnemyAttack>();
            attack.damage = MyDamage;

            var trans = obj.transform;
            // Each spike grows from zero height in 0.3 s, holds 0.3 s, shrinks over 0.2 s and is
            // destroyed, about 0.8 s in all.
            trans.localScale = new Vector3(1, 0, 1);
            trans.DOScale(Vector3.one, 0.3f).OnComplete(() => 
            {
                trans.DOScale(new Vector3(1, 0, 1), 0.2f).SetDelay(0.3f).OnComplete(() => 
                {
                    Destroy(trans.gameObject);
                });
            });

            yield return new WaitForSeconds(0.11f);
        }

        // Reached about 1.86 s in, after 1.2 s of hiding and six 0.11 s gaps. The last spikes are
        // still on screen.
        ActionOver();

        yield return null;

        
    }

    /// <summary>
    /// Destroys every projectile held in projectileList before the enemy dies.
    /// </summary>
    protected override void DieBefore()
    {
        for(int i = 0; i < projectileList.Count; i++)
        {
            Destroy(projectileList[i].gameObject);
        }
    }

    IEnumerator Show()
    {
        collider2D.enabled = true;

        bodyAnim.Play("Gen");

        isInvisible = false;
        if(ps)
        {
            ps.Play();
        }

        yield return new WaitForSeconds(0.7f);

        if(ps)
        {
            ps.Stop();
        }
        ActionOver();
    }

    public override void SetExtraData(ref List<float> extraList)
    {
        if(extraList.Count < 1)
        {
            return;
        }

        // 0 restores the hidden state. The Hide clip jumps to normalized time 1 so the enemy
        // appears hidden at once, and the next action is Show. Any other value only sets the next
        // action to hide.
        if((int)extraList[0] == 0)
        {
            isMoveTurn = true;
            isInvisible = true;
            collider2D.enabled = false;
            if(bodyAnim)
            {
                bodyAnim.Play("Hide", 0, 1);
            }
        }
        else
        {
            isMoveTurn = false;
        }
    }

    /// <summary>
    /// The values match what SetExtraData reads: 0 when the next action is Show, 1 otherwise.
    /// </summary>
    public override void GetExtraData(ref List<float> extraList)
    {
        if(isMoveTurn)
        {
            extraList.Add(0);
        }
        else
        {
            extraList.Add(1);
        }
    }

    public override void GetExtraDataInGame(ref List<float> list)
    {
        GetExtraData(ref list);
    }

    public override void SetExtraDataInGame(ref List<float> list)
    {
        SetExtraData(ref list);
    }
    protected override void CollisionAction(Collision2D other) {}
}
