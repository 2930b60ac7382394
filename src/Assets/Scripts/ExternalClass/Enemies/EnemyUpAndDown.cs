/*
 * Moves back and forth between the position it had when enabled and a target point loaded from
 * extra data, one leg per turn. It spins and flips its sprite while it travels. isGo chooses the
 * leg and flips only when a leg is completed, so a leg cut short by a collision is repeated next
 * turn. The saved data holds just the target, while the in-game data also holds the start point
 * and the leg flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class EnemyUpAndDown : EnemyBase
{
    #region Value
    [SerializeField]
    private Transform targetTrans;
    [SerializeField]
    private Transform spriteTrans;

    /// <summary>
    /// myStartPos is recorded in OnEnable. targetPos stays at the origin until SetExtraData or
    /// SetExtraDataInGame fills it.
    /// </summary>
    private Vector3 myStartPos;
    private Vector3 targetPos;
    private float moveSpeed = 3;
    private bool isGo = true;
    /// <summary>
    /// Sprite spin rate in degrees per second.
    /// </summary>
    private float rotateSpeedZ = 457.5f;
    #endregion
    #region Public Method
    public override void Action()
    {
        Vector3 target;
        if (isGo)
        {
            target = targetPos;
        }
        else
        {
            target = myStartPos;
        }
        StartCoroutine(MoveToTarget(target));
    }

    #endregion
    #region Private Method
    private void OnEnable()
    {
        myStartPos = transform.position;
    }
    private IEnumerator MoveToTarget(Vector3 target)
    {
        WaitForFixedUpdate wait = new WaitForFixedUpdate();
        bool isPosXMoreThanMe = false;
        if ((target - transform.position).x < 0)
        {
            // Mirrors the sprite when the leg heads left.
            spriteTrans.localScale = new Vector3(-1, 1, 1);
        }
        else
        {
            spriteTrans.localScale = Vector3.one;
        }

        while (true)
        {
            Vector3 dir = target - transform.position;
            dir.z = 0;
            float dist = dir.magnitude;
            // Spins clockwise (negative z) when heading right and anticlockwise when heading left.
            // At 457.5 degrees per second that is 9.15 degrees per 0.02 s step.
            bool rotateCW = true;
            if (dir.x < 0)
            {
                rotateCW = false;
            }
            spriteTrans.Rotate(0, 0, (rotateCW ? -rotateSpeedZ : rotateSpeedZ) * Time.fixedDeltaTime);

            // On arrival it takes one final full-speed step, stops, and switches to the other leg.
            if (dist < moveSpeed * Time.fixedDeltaTime)
            {
                rigidbody2D.velocity = dir.normalized * moveSpeed;
                yield return wait;
                rigidbody2D.velocity = Vector2.zero;
                isGo = !isGo;
                break;
            }


            rigidbody2D.velocity = dir.normalized * moveSpeed;
            yield return wait;
        }
        // Eases the spin back to upright over 0.2 s; the turn ends without waiting for this tween.
        spriteTrans.DOLocalRotate(Vector3.zero, 0.2f);
        ActionOver();
    }
    public override void SetExtraData(ref List<float> extraList)
    {
        if (extraList.Count < 2)
        {
            return;
        }
        // Without targetTrans, the loaded target is ignored and targetPos is left unchanged.
        if (targetTrans != null)
        {
            targetTrans.position = new Vector3(extraList[0], extraList[1]);
            targetPos = targetTrans.position;
        }
    }

    public override void GetExtraData(ref List<float> list)
    {
        if (targetTrans != null)
        {
            list.Add(targetTrans.position.x);
            list.Add(targetTrans.position.y);
        }
    }

    /// <summary>
    /// Writes five floats in order: target x, target y, start x, start y, then 0 if the next leg
    /// goes to the target or 1 if it returns.
    /// </summary>
    public override void GetExtraDataInGame(ref List<float> list)
    {
        list.Add(targetPos.x);
        list.Add(targetPos.y);
        list.Add(myStartPos.x);
        list.Add(myStartPos.y);
        if (isGo)
        {
            list.Add(0);
        }
        else
        {
            list.Add(1);
        }
    }

    public override void SetExtraDataInGame(ref List<float> list)
    {
        if (list.Count < 5)
        {
            return;
        }

        targetPos = new Vector2(list[0], list[1]);
        myStartPos = new Vector2(list[2], list[3]);


        if (list[4] == 0)
        {
            isGo = true;
        }
        else
        {
            isGo = false;
        }
    }
    protected override void CollisionAction(Collision2D other)
    {
        HitPlayer(other, MyDamage);
        // Stops every coroutine, including the move, so the leg is abandoned and isGo keeps its
        // value.
        StopAllCoroutines();
        rigidbody2D.velocity = Vector2.zero;
        ActionOver();
    }
    #endregion
}
