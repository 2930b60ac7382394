/*
 * A boss that opens with a tombstone summon, then picks one of four patterns at random, never
 * repeating the previous one. The four patterns are a ring of balls, a spinning sickle throw, a
 * three-hop teleport with blasts, and another tombstone summon. Awake builds eight child pivots
 * under sicklePivot, 45 degrees apart, which aim both the balls and the sickles. Each pattern is a
 * coroutine ending in ActionOver. The first-turn flag is what the in-game extra data carries.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemySavnock : EnemyBase
{
    [SerializeField]
    private Animator modelAnim;

    [SerializeField]
    private GameObject ballSrc;

    [SerializeField]
    private GameObject sickleSrc;

    [SerializeField]
    private GameObject novaSrc;

    [SerializeField]
    private Transform sicklePivot;

    [SerializeField]
    private GameObject blackSmokeSrc;

    Transform shadowTrans;

    private EEnemy tombstoneId = EEnemy.Tombstone;

    Vector3[] dirs = new Vector3[36];

    bool moving = true;

    bool isFirstTurn = true;

    /// <summary>
    /// Eight child transforms of sicklePivot. Rotating sicklePivot turns all of them together.
    /// </summary>
    private Transform[] sicklePivots;
    int prevPattern = 0;

    protected override void Awake()
    {
        base.Awake();
        sicklePivots = new Transform[8];
        // 360 / 8 gives 45 degrees, so pivot 2 is rotated 90 degrees about z.
        float gap = 360f / sicklePivots.Length;
        for (int i = 0; i < sicklePivots.Length; i++)
        {
            sicklePivots[i] = new GameObject("Pivot" + i).transform;

            sicklePivots[i].SetParent(sicklePivot);
            sicklePivots[i].localPosition = Vector3.zero;
            sicklePivots[i].localRotation = Quaternion.Euler(0, 0, gap * i);
        }

    }

    public override void Action()
    {
        if (isFirstTurn)
        {
            isFirstTurn = false;
            // Marking tombstones as the previous pattern keeps the second turn from summoning
            // again right after the opening summon.
            prevPattern = 3;
            StartCoroutine(SpawnTombstone());
            return;
        }

        int pattern = 0;
        do
        {
            // The int overload excludes 4, so this draws 0 to 3 and retries until the result
            // differs from the last pattern, leaving three possible choices.
            pattern = UnityEngine.Random.Range(0, 4);
        } while (pattern == prevPattern);
        prevPattern = pattern;

        switch (pattern)
        {
            case 0:
                StartCoroutine(BallFire());
                break;
            case 1:
                StartCoroutine(SickleThrow());
                break;
            case 2:
                StartCoroutine(TelePort());
                break;
            case 3:
                StartCoroutine(SpawnTombstone());
                break;
            default: break;
        }
        moving = !moving;
    }

    IEnumerator TelePort()
    {
        modelAnim.Play("WingOpen", 0);

        float offsetX = 1.3f;
        float offsetY = 1.3f;
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < 3; i++)
        {
            GameObject smokeObj = GameObject.Instantiate<GameObject>(blackSmokeSrc, transform.position, Quaternion.identity);
            smokeObj.transform.localScale = Vector3.one * 0.6f;
            // The target is kept 1.3 units inside each map edge. The smoke is left at the old
            // position before the model disappears.
            var randomPos = new Vector3(UnityEngine.Random.Range(ConstValue.MapSizeMinX + offsetX, ConstValue.MapSizeMaxX - offsetX), UnityEngine.Random.Range(ConstValue.MapSizeMinY + offsetY, ConstValue.MapSizeMaxY - offsetY), 0);

            // The model is hidden for 0.3 s before each jump, and each hop takes 0.7 s. Three hops
            // plus the opening and closing waits come to about 2.9 s.
            modelTrans.gameObject.SetActive(false);
            yield return new WaitForSeconds(0.3f);
            modelTrans.gameObject.SetActive(true);

            transform.position = randomPos;
            GameObject novaObj = GameObject.Instantiate<GameObject>(novaSrc, transform.position, Quaternion.identity);
            EnemyAttack attack = novaObj.GetComponent<EnemyAttack>();
            attack.damage = MyDamage;
            AudioManager.Instance.PlaySFX("explosion_large_rnd_01");

            yield return new WaitForSeconds(0.4f);

        }
        modelAnim.Play("WingClose", 0);

        yield return new WaitForSeconds(0.3f);
        ActionOver();
    }
    IEnumerator SpawnTombstone()
    {
        float offsetX = 1.3f;
        float offsetY = 1.3f;
        for (int i = 0; i < 6; i++)
        {
            var randomPos = new Vector3(UnityEngine.Random.Range(ConstValue.MapSizeMinX + offsetX, ConstValue.MapSizeMaxX - offsetX), UnityEngine.Random.Range(ConstValue.MapSizeMinY + offsetY, ConstValue.MapSizeMaxY - offsetY), 0);
            EnemyData enemyData = EnemyDataManager.Instance.GetEnemyData(tombstoneId);
            // Each tombstone is an ordinary enemy built from the enemy data table, registered with
            // the spawn and position managers, and given this boss's max HP.
            GameObject tombStoneObj = GameObject.Instantiate<GameObject>(enemyData.enemyPrefabSrc, randomPos, Quaternion.identity);
            EnemyBase enemy = tombStoneObj.GetComponent<EnemyBase>();
            // The collider stays off while the tombstone drops in from 10 units above. It cannot
            // be hit or block anything until TombstoneOnGround runs on landing.
            enemy.collider2D.enabled = false;
            enemy.transform.position += new Vector3(0, 10, 0);
            // Random delays of 0.2 to 0.8 s stagger the landings. With the 0.25 s drop, the last
            // one can land up to 1.05 s after spawning, just after the 1 s wait below ends the
            // action.
            enemy.transform.DOMoveY(-10, 0.25f).SetDelay(Random.Range(0.2f, 0.8f)).SetRelative(true).OnComplete(() =>
            {
                TombstoneOnGround(ref enemy.collider2D);
            });
            EnemySpawnManager.Instance.AddEnemiesList(enemy);
            EnemiesPositionHelper.Instance.AddNewEnemy(enemy);
            enemy.SetHp(myHpMax);

        }
        yield return new WaitForSeconds(1);
        ActionOver();
    }

    private void TombstoneOnGround(ref Collider2D col)
    {
        col.enabled = true;
        AudioManager.Instance.PlaySFX("EXPLOSION_Subtle_Dark_stereo");
    }

    IEnumerator BallFire()
    {
        modelAnim.Play("WingOpen", 0);
        // A random start angle turns the whole eight-way ring, so the ball spread differs each
        // time.
        sicklePivot.localRotation = Quaternion.Euler(0, 0, Random.Range(0f, 360f));

        yield return new WaitForSeconds(0.5f);
        AudioManager.Instance.PlaySFX("SHOCK_RIFLE_Deep_Dropping_Tail_02_mono");

        for (int i = 0; i < sicklePivots.Length; i++)
        {
            // Balls start 0.3 units out along each pivot's up axis and are fired along that same
            // axis with the value 10 passed to FirePhysics.
            GameObject ballObj = Instantiate<GameObject>(ballSrc, sicklePivots[i].position + sicklePivots[i].up * 0.3f, Quaternion.identity);
            EnemyProjectile projectile = ballObj.GetComponent<EnemyProjectile>();
            EnemyAttack attack = ballObj.GetComponent<EnemyAttack>();

            projectile.FirePhysics(sicklePivots[i].up, 10f);
            attack.damage = MyDamage;

        }

        yield return new WaitForSeconds(2);
        modelAnim.Play("WingClose", 0);
        yield return new WaitForSeconds(0.3f);
        ActionOver();
    }

    IEnumerator SickleThrow()
    {
        modelAnim.Play("WingOpen", 0);


        // The lambdas below capture this local and share it with the coroutine. The ref write in
        // SickleRotateStop is therefore seen by the WaitUntil below.
        bool isOver = false;
        // The parent pivot turns a further 120 degrees over 2 s while the sickles are out. Because
        // the sickles are its children, they sweep around the boss.
        sicklePivot.DOLocalRotate(new Vector3(0, 0, 120), 2, RotateMode.FastBeyond360).SetRelative(true).SetDelay(0.2f);

        for (int i = 0; i < sicklePivots.Length; i++)
        {
            // Declared inside the loop, so each completion callback captures its own sickle and
            // destroys only that one.
            var sickle = Instantiate<GameObject>(sickleSrc, sicklePivots[i].position, sicklePivots[i].rotation, sicklePivot);
            var sickleTrans = sickle.transform;
            var sr = sickle.GetComponent<SpriteRenderer>();
            EnemyAttack attack = sickle.GetComponent<EnemyAttack>();
            attack.damage = MyDamage;

            // Each sickle fades in from transparent over 0.3 s and spins a full turn every 0.3 s
            // with no end.
            sr.color = new Color(1, 1, 1, 0);
            sr.DOColor(Color.white, 0.3f);
            sickleTrans.DOLocalRotate(new Vector3(0, 0, -360), 0.3f, RotateMode.Fast).SetRelative(true).SetLoops(-1, LoopType.Incremental).SetEase(Ease.Linear);

            // Each sickle flies 3 units out along the reverse of its pivot's up axis, measured
            // from where the boss stood at spawn. It then waits 0.7 s and returns to the pivot
            // centre, so one trip lasts about 1.7 s.
            sickleTrans.DOMove(transform.position + (-sicklePivots[i].up) * 3, 0.6f).SetEase(Ease.OutSine).OnComplete(() =>
            {
                sickleTrans.DOLocalMove(Vector3.zero, 0.4f).SetDelay(0.7f).SetEase(Ease.InCubic).OnComplete(() =>
                {
                    SickleRotateStop(ref isOver, ref sickle);
                });


            });
        }



        // The fixed 1.3 s wait is shorter than one sickle trip, so the WaitUntil is what holds the
        // action until the first sickle has returned.
        yield return new WaitForSeconds(1.3f);
        yield return new WaitUntil(() => isOver);
        ActionOver();

    }

    private void SickleRotateStop(ref bool over, ref GameObject sickleObj)
    {
        // Runs once per returning sickle. Each call resets the pivot angle, plays WingClose and
        // raises the flag, so the first return already ends the wait.
        sicklePivot.localRotation = Quaternion.identity;
        Destroy(sickleObj);
        modelAnim.Play("WingClose", 0);
        over = true;
    }

    public override void SetExtraData(ref List<float> extraList)
    {

    }

    public override void GetExtraData(ref List<float> extraList)
    {

    }

    public override void GetExtraDataInGame(ref List<float> list)
    {
        // Stores one value: 1 while the opening summon is still pending, otherwise 0.
        // SetExtraDataInGame reads it back from index 0, so the list must not be empty.
        if (isFirstTurn)
        {
            list.Add(1);
        }
        else
        {
            list.Add(0);
        }
    }

    public override void SetExtraDataInGame(ref List<float> list)
    {
        if (list[0] == 1)
        {
            isFirstTurn = true;
        }
        else
        {
            isFirstTurn = false;
        }
    }

    protected override void CollisionAction(Collision2D other)
    {

    }
}
