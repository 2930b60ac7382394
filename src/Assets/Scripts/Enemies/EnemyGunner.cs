/*
 * An enemy whose action fires three volleys from its two hands, one projectile per hand, 0.25 s
 * apart. Each volley also plays recoil tweens on both guns, swings the hand pivots and bursts the
 * particles. After the last volley the routine sets the pivots to a fixed pose and calls
 * ActionOver. Its extra data is the world rotation of the child "Model", stored as three Euler
 * floats that SetExtraData reads back in the same x, y, z order.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using DG.Tweening;

public class EnemyGunner : EnemyBase
{
    [SerializeField]
    Transform leftHand;
    [SerializeField]
    Transform rightHand;
    [SerializeField]
    Transform leftGun;
    [SerializeField]
    Transform rightGun;
    [SerializeField]
    Transform leftHandPivot;
    [SerializeField]
    Transform rightHandPivot;
    [SerializeField]
    GameObject projectileSrc;
    [SerializeField]
    ParticleSystem[] particles;

    public override void Action()
    {
        // The coroutine runs for about 0.75 s and reports the end of the action itself through
        // ActionOver.
        StartCoroutine(Fire());
    }

    /// <summary>
    /// Spawns one projectile at position and turns its up axis to dir. It copies MyDamage into the
    /// prefab's EnemyAttack and launches it with no delay, so the prefab needs both EnemyProjectile
    /// and EnemyAttack.
    /// </summary>
    void Fire(Vector3 position, Vector3 dir)
    {
        GameObject obj = Instantiate(projectileSrc, position, Quaternion.identity);
        obj.transform.up = dir;

        EnemyProjectile p = obj.GetComponent<EnemyProjectile>();
        EnemyAttack enAttack = obj.GetComponent<EnemyAttack>();
        enAttack.damage = MyDamage;

        p.Fire(dir, 0);
    }
    IEnumerator Fire()
    {
        // Three volleys with a 0.25 s wait after each: 0, 0.25 and 0.5 s, with the routine going
        // on at about 0.75 s.
        for (int i = 0; i < 3; i++)
        {
            Fire(leftHand.position, leftHand.up);
            Fire(rightHand.position, rightHand.up);

            // Each gun is first kicked back instantly along its own x axis, then tweened by the
            // same 0.13 in the other direction over 0.1 s, giving a quick recoil.
            leftGun.Translate(-0.13f, 0, 0, Space.Self);
            leftGun.DOLocalMoveX(0.13f, 0.1f).SetRelative();

            rightGun.Translate(0.13f, 0, 0, Space.Self);
            rightGun.DOLocalMoveX(-0.13f, 0.1f).SetRelative();

            // These rotations are relative and delayed 0.15 s, so they add up over the three
            // volleys: -20 becomes -60 for the left pivot.
            leftHandPivot.DORotate(new Vector3(0, 0, -20), 0.15f).SetRelative().SetDelay(0.15f);
            rightHandPivot.DORotate(new Vector3(0, 0, 20), 0.15f).SetRelative().SetDelay(0.15f);

            foreach(var v in particles)
            {
                v.Emit(6);
            }
            yield return new WaitForSeconds(0.25f);
        }

        // Waits one frame before the closing pose.
        yield return null;

        // Absolute local rotations: they replace whatever angle the relative swings reached.
        leftHandPivot.DOLocalRotate(new Vector3(0, 0, -90), 0.25f);
        rightHandPivot.DOLocalRotate(new Vector3(0, 0, 90), 0.25f);

        ActionOver();
    }
    /// <summary>
    /// Expects at least three floats, x, y, z Euler angles, and a child named "Model". A shorter
    /// list makes the indexer throw.
    /// </summary>
    public override void SetExtraData(ref List<float> extraList)
    {
        var trans = GetComponent<Transform>();
        trans = trans.Find("Model");
        trans.rotation = Quaternion.Euler(extraList[0], extraList[1], extraList[2]);
    }

    public override void GetExtraData(ref List<float> list)
    {
        var trans = GetComponent<Transform>();
        trans = trans.Find("Model");

        // Appends in the order SetExtraData reads. eulerAngles gives each angle in 0 to 360.
        list.Add(trans.rotation.eulerAngles.x);
        list.Add(trans.rotation.eulerAngles.y);
        list.Add(trans.rotation.eulerAngles.z);
    }
    /// <summary>
    /// The in-game save and load use the same three-float encoding as the editor data.
    /// </summary>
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
