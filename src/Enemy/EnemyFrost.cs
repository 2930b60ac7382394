/*
 * An enemy whose action can freeze the player. Frost plays the charge particle, waits 0.8 seconds
 * and spawns the frost effect. It measures distance to NowPlayerTrans on the XY plane but freezes
 * player[0] when that distance is under 2. The action ends 1.2 seconds later, two seconds after it
 * began. The extra-data overrides are empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyFrost : EnemyBase
{
    [SerializeField] private GameObject frostParticleSrc;
    [SerializeField] private ParticleSystem particle;

    private float range = 2;

    private float rotateSpeedZ = 305;

    

    public override void Action()
    {
        StartCoroutine(Frost());
    }

    IEnumerator Frost()
    {
        particle.Play(true);
        yield return new WaitForSeconds(0.8f);
        Instantiate(frostParticleSrc, transform.position, Quaternion.identity);
        WaitForFixedUpdate wait = new WaitForFixedUpdate();

        Vector3 myPos = transform.position;
        Vector3 targetPos = GameLogic.Instance.NowPlayerTrans.position;
        myPos.z = 0;
        targetPos.z = 0;
        Vector3 dir = targetPos - myPos;
        float distToTarget = dir.magnitude;

        // Distance is checked once, at the moment of the burst, not while the particle charges.
        if (distToTarget < range)
        {
            GameLogic.Instance.player[0].Freeze(2);
        }


        yield return new WaitForSeconds(1.2f);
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
        HitPlayer(other, MyDamage);
    }
}
