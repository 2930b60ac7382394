/*
 * A boss enemy that alternates, one step per Action call, between charging at the player and one
 * of two ground attacks. A charge drives the rigidbody in a straight line toward where the player
 * stood when it began, and stops at the first collision. The rock-ring and hand attacks spawn more
 * objects as the fraction of health left falls. Each coroutine ends by calling ActionOver. Each
 * rock and hand is removed one second later by DestroyObj, which also plays a break effect where
 * it stood.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyProtein : EnemyBase
{
    /// <summary>
    /// Idle ignores collisions. Running is set only while MoveToTarget drives the body, so that
    /// CollisionAction can end the charge.
    /// </summary>
    enum ProteinState
    {
        Idle,
        Running,
    }

    [SerializeField]
    Animator bodyAnim;
    [SerializeField]
    private GameObject dustSrc;
    [SerializeField]
    private GameObject rockSrc;
    [SerializeField]
    ParticleSystem rockBreakParticle;
    [SerializeField]
    ParticleSystem rockGenerateParticle;

    const float moveSpeed = 5f;

    [SerializeField]
    private GameObject handSrc;
    [SerializeField]
    ParticleSystem handGenerateParticle;

    ProteinState state;

    bool isCollision;

    /// <summary>
    /// Ten unit vectors in the XY plane, 36 degrees apart, filled in Awake and used as the spokes
    /// of the rock rings.
    /// </summary>
    Vector3[] dirs = new Vector3[10];

    /// <summary>
    /// Starts true, so the first action is a charge. Action flips it on every call, so charges and
    /// attacks alternate.
    /// </summary>
    bool moving = true;

    public override void Action()
    {
        if (moving)
        {
            StartCoroutine(MoveToTarget());
        }
        else
        {
            // Random.Range with int arguments excludes the upper bound, so this yields only 1 or 2
            // and the default case is never reached.
            switch (UnityEngine.Random.Range(1, 3))
            {
                case 1:
                    StartCoroutine(AttackMotion01());
                    break;
                case 2:
                    StartCoroutine(AttackMotion02());
                    break;
                default:
                    break;
            }
        }
        moving = !moving;
    }

    protected override void Awake()

    {
        base.Awake();
        // 360 / 10 gives a 36 degree step, so entry 1 points at (cos 36°, sin 36°, 0).
        float startDir = 360f / dirs.Length;

        for (int i = 0; i < dirs.Length; i++)
        {
            float rad = startDir * i * Mathf.Deg2Rad;
            dirs[i] = new Vector3(Mathf.Cos(rad), Mathf.Sin(rad), 0);
        }


    }
    IEnumerator MoveToTarget()
    {
        WaitForFixedUpdate wait = new WaitForFixedUpdate();
        bodyAnim.Play("Move");
        // The direction is taken once at the start, so the charge does not track the player
        // afterwards. Z is dropped before normalizing so the full speed of 5 stays in the plane.
        var dirToPlayer = GameLogic.Instance.NowPlayerTrans.position - transform.position;
        dirToPlayer.z = 0;
        dirToPlayer.Normalize();
        state = ProteinState.Running;
        GameManager.Instance.CameraShakePositionLoop(0.5f, 0.2f);
        isCollision = false;
        float total = 0;
        float interval = 0.12f;
        while (true)
        {

            // Accumulates physics time and plays the rumble every 0.12 s. Subtracting the interval
            // instead of resetting to zero keeps the remainder, so the beat does not drift.
            total += Time.fixedDeltaTime;
            if (total >= interval)
            {
                total -= interval;
                AudioManager.Instance.PlaySFX("EXPLOSION_Subtle_Muffled_Dark_stereo");
            }

            // Velocity is set on every fixed step so the charge keeps full speed. The loop exits
            // only after CollisionAction has raised isCollision.
            rigidbody2D.velocity = dirToPlayer * moveSpeed;
            if (isCollision)
            {
                break;

            }
            yield return wait;
        }
        state = ProteinState.Idle;
        GameManager.Instance.CameraShakePositionLoopStop();

        bodyAnim.Play("Idle");
        yield return null;
        ActionOver();



    }

    IEnumerator AttackMotion01()
    {
        WaitForFixedUpdate wait = new WaitForFixedUpdate();

        bodyAnim.Play("Ready");
        AudioManager.Instance.PlaySFX("player_skill_active3");
        yield return new WaitForSeconds(0.6f);

        bodyAnim.Play("Motion02");
        AudioManager.Instance.PlaySFX("EXPLOSION_Short_Impact_Explosion_stereo");

        int count = 2;
        // Floats avoid integer division. For example, 30 of 100 HP gives 0.3, which falls to the
        // last branch and fires five rings.
        float ratio = (float)myHp / (float)myHpMax;
        if (ratio > 0.8f)
        {
            count = 2;
        }
        else if (ratio > 0.4f)
        {
            count = 3;
        }
        else
        {
            count = 5;
        }
        // The rings always span about 1.2 s in total: two rings come 0.6 s apart, five rings 0.24
        // s apart.
        float delay = 1.2f / count;
        for (int i = 0; i < count; i++)
        {
            GameManager.Instance.CameraShakeRotation(0.3f, 1f);

            for (int j = 0; j < dirs.Length; j++)
            {
                // Ring i sits at radius 1.5 + i, so each pulse is one unit farther out: 1.5, 2.5,
                // 3.5 and so on.
                Vector3 pos = transform.position + (1.5f + (1 * i)) * dirs[j];

                GameObject obj = Instantiate<GameObject>(rockSrc, pos, Quaternion.identity);
                EnemyAttack attack = obj.GetComponent<EnemyAttack>();
                attack.damage = MyDamage;
                GameObject dust = Instantiate<GameObject>(dustSrc, pos, Quaternion.identity);
                // Exactly one of the rock and dust sprites is flipped horizontally, depending on
                // whether the spoke points left or right of the boss.
                if (dirs[j].x < 0)
                {
                    dust.transform.localScale = new Vector3(-1, 1, 1);
                }
                else
                {
                    obj.transform.localScale = new Vector3(-1, 1, 1);
                }
                rockGenerateParticle.transform.position = pos;
                rockGenerateParticle.Emit(8);


                StartCoroutine(DestroyObj(obj));
            }
            AudioManager.Instance.PlaySFX("EXPLOSION_Medium_Fused_Impact_Rumbling_Tail_stereo");
            yield return new WaitForSeconds(delay);
        }

        bodyAnim.Play("Idle");
        ActionOver();

    }
    IEnumerator AttackMotion02()
    {
        WaitForFixedUpdate wait = new WaitForFixedUpdate();
        bodyAnim.Play("Ready");
        AudioManager.Instance.PlaySFX("player_skill_active3");
        yield return new WaitForSeconds(0.6f);


        bodyAnim.Play("Motion01");
        AudioManager.Instance.PlaySFX("EXPLOSION_Short_Impact_Explosion_stereo");

        float ratio = (float)myHp / (float)myHpMax;

        GameManager.Instance.CameraShakeRotation(0.15f, 1.3f);

        HashSet<int> overlapCheck = new HashSet<int>();
        // Hand count rises as health falls: six above 80%, eight above 60%, ten above 30%,
        // otherwise twelve.
        int count = 3;
        if (ratio > 0.8f)
        {
            count = 6;
        }
        else if (ratio > 0.6f)
        {
            count = 8;
        }
        else if (ratio > 0.3f)
        {
            count = 10;
        }
        else
        {
            count = 12;
        }
        for (int i = 0; i < count; i++)
        {
            // Each hand lands at a uniformly random point inside the map bounds, so hands may land
            // on each other or on the boss.
            Vector3 pos = new Vector3(UnityEngine.Random.Range(ConstValue.MapSizeMinX, ConstValue.MapSizeMaxX), UnityEngine.Random.Range(ConstValue.MapSizeMinY, ConstValue.MapSizeMaxY), 0);
            GameObject obj = Instantiate<GameObject>(handSrc, pos, Quaternion.identity);
            EnemyAttack attack = obj.GetComponent<EnemyAttack>();
            attack.damage = MyDamage;
            handGenerateParticle.transform.position = pos;
            handGenerateParticle.Emit(15);

            StartCoroutine(DestroyObj(obj));
        }
        AudioManager.Instance.PlaySFX("EXPLOSION_Medium_Fused_Impact_Rumbling_Tail_stereo");
        yield return new WaitForSeconds(1.2f);

        bodyAnim.Play("Idle");
        ActionOver();


    }
    IEnumerator DestroyObj(GameObject obj)
    {
        // Destroy is deferred to the end of the frame, so obj.transform is still readable on the
        // next line to place the break particles.
        yield return new WaitForSeconds(1.0f);
        Destroy(obj);
        rockBreakParticle.transform.position = obj.transform.position;
        rockBreakParticle.Emit(10);
    }

    /// <summary>
    /// This boss saves no extra data, and the in-game variants below forward to these methods, so
    /// they keep nothing either.
    /// </summary>
    public override void SetExtraData(ref List<float> extraList)
    {

    }

    public override void GetExtraData(ref List<float> extraList)
    {

    }

    public override void GetExtraDataInGame(ref List<float> list)
    {
        GetExtraData(ref list);
    }

    public override void SetExtraDataInGame(ref List<float> list)
    {
        SetExtraData(ref list);
    }

    protected override void CollisionAction(Collision2D other)
    {
        // Only a charge reacts to contact. Any collision while Running stops it, and the player
        // additionally takes MyDamage.
        switch (state)
        {
            case ProteinState.Idle:
                break;
            case ProteinState.Running:
                isCollision = true;
                if (other.gameObject.CompareTag("Player"))
                {
                    HitPlayer(other, MyDamage);
                }

                break;
        }
    }
}
