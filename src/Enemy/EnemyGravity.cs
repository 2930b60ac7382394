/*
 * An enemy whose action pulls a nearby player toward it. Gravity measures distance to
 * NowPlayerTrans once, and within 3 units it sets player[0]'s velocity toward this enemy. It then
 * plays the storm particle and ends the action half a second later. Collisions and the extra-data
 * overrides do nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyGravity : EnemyBase
{
    [SerializeField] private ParticleSystem stormParticle;

    private float range = 3f;

    private float rotateSpeedZ = 305;

    

    public override void Action()
    {
        StartCoroutine(Gravity());
    }

    IEnumerator Gravity()
    {
        WaitForFixedUpdate wait = new WaitForFixedUpdate();

        Vector3 myPos = transform.position;
        Vector3 targetPos = GameLogic.Instance.NowPlayerTrans.position;
        myPos.z = 0;
        targetPos.z = 0;
        Vector3 dir = targetPos - myPos;
        float distToTarget = dir.magnitude;

        if (distToTarget < range)
        {
            BallBase target = GameLogic.Instance.player[0];
            // -dir points from player to enemy, and speed scales with distance: 2 units away gives
            // speed 20, so farther players are pulled harder.
            target.rigidbody2D.velocity = -dir.normalized * distToTarget * 10;
        }

        stormParticle.Play();
        yield return new WaitForSeconds(0.5f);
        ActionOver();
        yield return null;
    }

    public override void SetExtraData(ref List<float> extraList)
    {
    }

    public override void GetExtraData(ref List<float> list)
    {
    }

    public override void GetExtraDataInGame(ref List<float> list)
    {
    }

    public override void SetExtraDataInGame(ref List<float> list)
    {
    }

    protected override void CollisionAction(Collision2D other)
    {
    }
}
