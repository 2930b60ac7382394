/*
 * Moves the player's ball for one shot and decides when that shot ends. Fire_Real sets drag and a
 * velocity opposite normalVec, scaled by strength and MyShootPower, and starts the trail and
 * particles. StopCheckCoroutine then waits on physics steps until the ball is slow, stops it, and
 * either ends the player turn or, on a first Twins shot, reopens input for another shot. While the
 * ball moves during the player's turn, each enemy contact deals MyDamage.
 */
using UnityEngine;
using System.Collections;

public class PlayerBall : BallBase
{
    [SerializeField]
    private float shootDrag = 1f;
    [SerializeField]
    private float stopSqrSpeed = 1f;

    private bool isPerfectShot;

    protected override void Awake()
    {
        base.Awake();
        isStop = true;
    }

    protected override void Fire_Real(float strength, Vector3 normalVec, Vector3 controlVec, bool isPerfect)
    {
        // The check is started by name at the end, so stopping it by name here keeps a refire from
        // running two checks that would each end the turn.
        StopCoroutine("StopCheckCoroutine");

        isPerfectShot = isPerfect;
        rigidbody2D.drag = shootDrag;

        if (IsFreezing)
        {
            // A frozen ball gets no speed, so the stop check below ends the shot after one physics
            // step.
            rigidbody2D.velocity = Vector2.zero;
        }
        else
        {
            rigidbody2D.velocity = -normalVec.normalized * strength * myData.MyShootPower;

            if (ghostSprites)
            {
                ghostSprites.isEnable = true;
            }
            if (particleSystem)
            {
                particleSystem.Play();
            }
        }

        StartCoroutine("StopCheckCoroutine");
    }

    private bool IsBlockBallAttack
    {
        get
        {
            foreach (var weapon in weapons)
            {
                if (weapon != null && weapon.myData != null && weapon.myData.baseData != null && weapon.myData.baseData.isBlockBallAttack)
                {
                    return true;
                }
            }
            return false;
        }
    }

    private IEnumerator StopCheckCoroutine()
    {
        WaitForFixedUpdate wait = new WaitForFixedUpdate();
        yield return wait;

        // Compares squared speed, so a stopSqrSpeed of 1 stops the ball below 1 unit/s and a value
        // of 4 stops it below 2.
        while (rigidbody2D.velocity.sqrMagnitude > stopSqrSpeed)
        {
            yield return wait;
        }

        rigidbody2D.velocity = Vector2.zero;
        rigidbody2D.angularVelocity = 0f;
        isStop = true;

        if (ghostSprites)
        {
            ghostSprites.isEnable = false;
        }
        if (particleSystem)
        {
            particleSystem.Stop();
        }

        Weapon_Twins twins = GetComponent<Weapon_Twins>();
        // Weapon_Twins flips isSecond on each Fire; while it reads false and the game is not
        // cleared, the turn stays open with the circle target shown.
        if (twins != null && !twins.isSecond && !GameLogic.Instance.isGameClear)
        {
            UIGameManager.Instance.CircleTarget(transform);
            UIGameManager.Instance.CircleSetActive(true);
            UIGameManager.Instance.TouchBlockOff();
            yield break;
        }

        GameLogic.Instance.CallPlayerTurnOver();
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        if (isStop || !GameLogic.Instance.isPlayerTurn)
        {
            return;
        }

        if (!col.gameObject.tag.Equals("Enemy"))
        {
            return;
        }

        EnemyBase enemy = col.transform.GetComponent<EnemyBase>();
        if (enemy == null || enemy.IsDie || IsBlockBallAttack)
        {
            return;
        }

        Vector3 point = transform.position;
        if (col.contacts.Length > 0)
        {
            point = col.contacts[0].point;
        }

        if (isPerfectShot)
        {
            GameManager.Instance.PerfectHitParticle(point);
        }
        else
        {
            GameManager.Instance.HitParticle(point);
        }

        enemy.Hit(MyDamage);
    }
}
