/*
 * Runs one enemy on the board. Awake caches components and the Model and ice children, and Start
 * attaches an HP sprite bar that shows the ratio set by SetHp or SetBeforeHp. A turn can go
 * through CheckReserveDamage, then CheckEnemyCanAction, then Action. The skip paths report to
 * GameLogic through ActionOver, and BounceStopCheck reports the same way. Damage flows through
 * Hit: weapon bonus, then a critical roll, then HP and bar updates, then Die at zero HP. Die
 * removes the enemy from EnemySpawnManager, destroys its bars, pays coins in Normal mode and
 * destroys the object. Subclasses extend it through the empty virtual hooks.
 */
#region

using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

#endregion

[System.Serializable]
public class EnemyBase : MonoBehaviour
{
    /// <summary>
    /// Filled in Awake from this GameObject; BounceStopCheck reads and zeroes its velocity.
    /// </summary>
    [HideInInspector] public Rigidbody2D rigidbody2D;

    /// <summary>
    /// Set in Awake to this object's own Transform, which is then used for position reads and child
    /// lookups.
    /// </summary>
    [HideInInspector] public Transform transform;

    public EEnemy myType;

    /// <summary>
    /// Hit subtracts without clamping, so this can go below zero; every bar update clamps the ratio
    /// to 0..1.
    /// </summary>
    public int myHp { get; private set; }

    public int myHpMax { get; private set; }

    /// <summary>
    /// Set only inside Hit, the first time HP reaches zero, so Hit starts Die once.
    /// </summary>
    public bool IsDie { get; private set; }

    #region private 변수들

    /// <summary>
    /// 스프라이트 전체 (shadow, rabbit도 포함)
    /// </summary>
    protected SpriteRenderer[] spriteRenderers;

    /// <summary>
    /// Child named "Model", found in Awake and used at once there, so the prefab needs it; Hit
    /// shakes it and its sprites get hit tints.
    /// </summary>
    protected Transform modelTrans;

    /// <summary>
    /// Optional child named "ice": hidden in Awake, shown by Freeze, hidden again by
    /// CheckFreezeOver.
    /// </summary>
    protected Transform IceObjTrans;

    protected Animator anim;

    [HideInInspector] public Collider2D collider2D;

    [SerializeField] GameObject enemyDieParticle;

    protected HpBar hpBar;
    /// <summary>
    /// Created in Start by UI_HpbarManager and parented to this enemy; destroyed in Die.
    /// </summary>
    protected HpSpriteBar hpSpriteBar;

    /// <summary>
    /// Grows with the spawn level: LEVEL 3 gives 3 * 4 = 12.
    /// </summary>
    protected int MyDamage
    {
        get
        {
            var level = EnemySpawnManager.Instance.LEVEL;

            return level * 4;
        }
    }

    //몬스터 데이터
    public EnemyData baseData;

    /// <summary>
    /// While true, Hit returns false at once, with no damage, text or effects.
    /// </summary>
    protected bool isInvisible;

    /// <summary>
    /// Turns left frozen; Freeze sets it and CheckEnemyCanAction counts it down.
    /// </summary>
    int freezeTime;

    protected int myAttackPower = 10;
    /// <summary>
    /// Position at the end of the last LateUpdate, so the hpBar moves only on frames where the
    /// enemy moved.
    /// </summary>
    Vector3 prevPos;
    /// <summary>
    /// Bit mask of the Enemy and Wall layers, built in Awake; CheckEnemy uses it when no layer is
    /// passed.
    /// </summary>
    private int enemyLayer = -1;

    /// <summary>
    /// Vertical offset from the enemy's position where Start requests the sprite bar.
    /// </summary>
    [SerializeField] private float hpBarOffset = -0.3f;
    [SerializeField] private float hpBarScale = 1;

    #endregion

    #region 기본함수들

    /// <summary>
    /// The collider may sit on a child, hence the fallback; the ice object starts hidden so a fresh
    /// enemy never looks frozen.
    /// </summary>
    protected virtual void Awake()
    {
        transform = GetComponent<Transform>();
        rigidbody2D = GetComponent<Rigidbody2D>();
        collider2D = GetComponent<Collider2D>();
        anim = GetComponentInChildren<Animator>();

        if (collider2D == null) collider2D = GetComponentInChildren<Collider2D>();

        modelTrans = transform.Find("Model");

        spriteRenderers = modelTrans.GetComponentsInChildren<SpriteRenderer>();
        IceObjTrans = transform.Find("ice");

        if (IceObjTrans != null && IceObjTrans.gameObject.activeSelf) IceObjTrans.gameObject.SetActive(false);

        enemyLayer = LayerMask.GetMask("Enemy", "Wall");
    }

    protected virtual void Start()
    {
        // Start reads myHp and myHpMax, so the bar first shows whatever SetHp or SetBeforeHp
        // stored before this frame.
        hpSpriteBar = UI_HpbarManager.Instance.GetNewHpSpriteBar(transform.position + new Vector3(0, hpBarOffset, 0),
            1);
        if (hpBar)
            hpBar.SetFillAmount(Mathf.Clamp01((float)myHp / (float)myHpMax));

        if (hpSpriteBar)
        {
            hpSpriteBar.SetFillAmount(Mathf.Clamp01((float)myHp / (float)myHpMax));
            hpSpriteBar.SetParent(transform, false);

            hpSpriteBar.transform.localScale = Vector3.one * hpBarScale;
        }
    }

    /// <summary>
    /// Empty hooks for subclasses that read or write their own state as a list of floats.
    /// </summary>
    public virtual void SetExtraData(ref List<float> extraList)
    {
    }

    public virtual void GetExtraData(ref List<float> list)
    {
    }


    public virtual void GetExtraDataInGame(ref List<float> list)
    {
    }

    public virtual void SetExtraDataInGame(ref List<float> list)
    {
    }


    /// <summary>
    /// Only the hpBar is moved here; the sprite bar is parented in Start and follows the transform.
    /// </summary>
    void LateUpdate()
    {
        if (prevPos != transform.position)
        {
            if (hpBar)
            {
                hpBar.SetPosition(transform.position + new Vector3(0, -0.15f, 0));
            }
        }

        prevPos = transform.position;
    }

    #endregion

    /// <summary>
    /// Scales the given HP by this enemy type's ratio and fills to full, truncating: hpRatio 0.75
    /// with hp 99 gives 74 for both current and max.
    /// </summary>
    public void SetHp(int hp)
    {
        hp = (int)(baseData.hpRatio * hp);
        myHp = hp;
        myHpMax = hp;
    }

    #region ONLINE 전용 함수

    int reserveDamage;
    bool bombSelf;

    /// <summary>
    /// Kills running color tweens so a fading hit tint cannot overwrite the red, tints every Model
    /// sprite except "Shadow", and stores the damage that CheckReserveDamage applies on the next
    /// turn.
    /// </summary>
    public void NextTurnBombSelf(int damage)
    {
        var renderers = modelTrans.GetComponentsInChildren<SpriteRenderer>();
        foreach (var renderer in renderers)
        {
            if (renderer.gameObject.name != "Shadow")
            {
                renderer.DOKill();
                renderer.color = Color.red;
            }
        }

        reserveDamage = damage;
        bombSelf = true;
    }

    /// <summary>
    /// Stores both values first, so each bar's ratio uses the new pair.
    /// </summary>
    public void SetBeforeHp(int hp, int maxHp)
    {
        myHpMax = maxHp;
        myHp = hp;
        if (hpBar)
        {
            hpBar.SetFillAmount(Mathf.Clamp01((float)myHp / (float)myHpMax));
        }

        if (hpSpriteBar)
        {
            hpSpriteBar.SetFillAmount(Mathf.Clamp01((float)myHp / (float)myHpMax));
        }
    }

    #endregion

    #region ACTION_OVER

    /// <summary>
    /// 직관성을 높이기 위한 함수
    /// </summary>
    protected void ActionOver()
    {
        // Bumps GameLogic's count of enemies done for this turn; the paths here call it when an
        // enemy finishes its action or skips it.
        GameLogic.Instance.EnemyAttackOverCountUp();
    }

    protected void AttackOver()
    {
        ActionOver();
    }

    #endregion

    #region 행동관련 함수들

    protected virtual void AttackMotion()
    {
    }

    /// <summary>
    /// Polls once per physics step until squared speed is at most 1 (speed at most 1 unit/s),
    /// zeroes the velocity, then reports the action as over.
    /// </summary>
    IEnumerator BounceStopCheck()
    {
        WaitForFixedUpdate wait = new WaitForFixedUpdate();

        while (true)
        {
            if (rigidbody2D.velocity.SqrMagnitude() <= 1f)
            {
                rigidbody2D.velocity = Vector3.zero;
                break;
            }

            yield return wait;
        }

        GameLogic.Instance.EnemyAttackOverCountUp();
    }

    /// <summary>
    /// 폭발 몬스터 
    /// </summary>
    public bool CheckReserveDamage()
    {
        // If the reserved damage kills, reports the action as over and returns true. Otherwise it
        // restores white on every non-"Shadow" sprite of the whole object, clears the flag and
        // returns false.
        bool isDie = false;
        if (bombSelf)
        {
            if (Hit(reserveDamage))
            {
                ActionOver();
                return true;
            }
            else
            {
                var renderers = GetComponentsInChildren<SpriteRenderer>();
                foreach (var renderer in renderers)
                {
                    if (renderer.gameObject.name != "Shadow")
                    {
                        renderer.color = Color.white;
                    }
                }

                bombSelf = false;
            }
        }

        return isDie;
    }


    /// <summary>
    /// With freezeTime 2: the first call gives 1 and false; the second gives 0 and false and
    /// reserves the ice-break effect; the third returns true. A false result already reports
    /// ActionOver, so the caller must not run Action.
    /// </summary>
    public bool CheckEnemyCanAction()
    {
        var result = true;

        if (freezeTime > 0)
        {
            result = false;
            freezeTime--;

            if (freezeTime <= 0)
            {
                isFreezeOverReserve = true; //ONLINE 전용
            }
        }

        if (result == false)
        {
            ActionOver();
        }

        return result;
    }

    /// <summary>
    /// 방어몹이 얼음 깨질때 호출하기 위한 함수
    /// </summary>
    bool isFreezeOverReserve = false;

    /// <summary>
    /// One-shot: runs only after CheckEnemyCanAction has used up the last frozen turn, then clears
    /// the reservation.
    /// </summary>
    public void CheckFreezeOver()
    {
        if (!isFreezeOverReserve) return;

        isFreezeOverReserve = false;

        if (IceObjTrans != null) IceObjTrans.gameObject.SetActive(false);

        GameManager.Instance.IceBreakParticle(transform.position);
        AudioManager.Instance.PlaySFX("freeze_over");
    }

    #endregion
    public virtual void Action()
    {
        AttackMotion();
    }

    /// <summary>
    /// Overwrites rather than adds to any remaining frozen turns.
    /// </summary>
    public void Freeze(int freezeCount)
    {
        freezeTime = freezeCount;
        GameManager.Instance.IceGenerateParticle(transform.position);

        if (IceObjTrans != null && !IceObjTrans.gameObject.activeSelf) IceObjTrans.gameObject.SetActive(true);
    }

    /// <summary>
    /// Waits one frame so the Animator has entered "Move" before its state is read. It then tweens
    /// down by one grid interval over time and plays "Landing" 0.2 s before the tween ends.
    /// </summary>
    IEnumerator MoveDownCoroutine(float time)
    {
        anim.Play("Move");
        yield return null;
        while (true)
        {
            var info = anim.GetCurrentAnimatorStateInfo(0);
            if (info.normalizedTime >= 0.96f) //이동 하려는 애니메이션 0.96에서 끝내고 다음 프레임에 SetRelative
            {
                break;
            }

            yield return null;
        }

        transform.DOMoveY(-EnemySpawnManager.Instance.interval, time).SetRelative(true);
        yield return new WaitForSeconds(time - 0.2f);

        anim.Play("Landing");
    }

    #region DIE , HIT

    /// <summary>
    /// 투사체에 맞으면 호출하는 함수
    /// </summary>
    public bool Hit(int damage)
    {
        // The three equipped weapons' RoyalPercent values add up and raise damage: 100 damage with
        // 10 + 5 + 0 gives 100 + (int)(0.15 * 100) = 115. A critical hit then multiplies that by
        // ConstValue.CriticalRatio and truncates.
        if (isInvisible) return false;

        var firstWeaponData = InventoryManager.Instance.GetInventoryWeaponData(PlayerInfo.Instance.myData.myFirstWeapon);
        var secondWeaponData = InventoryManager.Instance.GetInventoryWeaponData(PlayerInfo.Instance.myData.mySecondWeapon);
        var thirdWeaponData = InventoryManager.Instance.GetInventoryWeaponData(PlayerInfo.Instance.myData.myThirdWeapon);

        var royalPercent = 0;
        
        if (firstWeaponData != null)
            royalPercent += firstWeaponData.RoyalPercent;
        if (secondWeaponData != null)
            royalPercent += secondWeaponData.RoyalPercent;
        if (thirdWeaponData != null)
            royalPercent += thirdWeaponData.RoyalPercent;

        var royalPercentFloat = royalPercent / 100f;

        damage += (int) (royalPercentFloat * damage);
        
        // Random jitter so damage texts from close hits do not stack on one spot.
        var randomPosition = new Vector3(Random.Range(-0.2f, 0.2f), Random.Range(0, 0.5f), 0);

        var isCritical = false;

        if (Random.Range(0, 100f) <= GameLogic.Instance.player[0].MyCriticalPercent)
        {
            isCritical = true;
        }

        if (isCritical)
        {
            damage = (int)(damage * ConstValue.CriticalRatio);
            
            UIGameManager.Instance.DamageText(transform.position + randomPosition, damage, EDamageType.CRITICAL);
        }
        else
        {
            UIGameManager.Instance.DamageText(transform.position + randomPosition, damage, EDamageType.NORMAL);
        }

        myHp -= damage;
        if (hpBar)
        {
            hpBar.SetFillAmount(Mathf.Clamp01((float)myHp / (float)myHpMax));
        }

        if (hpSpriteBar)
        {
            hpSpriteBar.SetFillAmount(Mathf.Clamp01((float)myHp / (float)myHpMax));
        }

        // The death branch is taken only on the first drop to zero; otherwise the hit feedback
        // plays.
        if (myHp <= 0 && !IsDie)
        {
            IsDie = true;
            Die();
        }
        else //죽은 명령 없을시만
        {
            AudioManager.Instance.PlaySFX("FIREARM_Shotgun_Model_01b_Fire_Single_RR1_stereo");
            HitColor();
            // Stopping the old shake and resetting to zero before and after the new one keeps
            // repeated hits from drifting the model.
            modelTrans.DOKill();
            modelTrans.localPosition = Vector3.zero;
            modelTrans.DOShakePosition(0.23f, 0.07f, 15).OnComplete(delegate
            {
                modelTrans.localPosition = Vector3.zero;
            });
        }

        return IsDie;
    }

    /// <summary>
    /// DieBefore runs first so subclasses act while the enemy is still registered and intact.
    /// </summary>
    public void Die()
    {
        DieBefore();

        EnemySpawnManager.Instance.RemoveEnemy(this);

        if (hpBar)
        {
            Destroy(hpBar.gameObject);
        }

        if (hpSpriteBar)
        {
            Destroy(hpSpriteBar.gameObject);
        }


        if (PlayerInfo.Instance.myData.selectedStageMode == StageMode.Normal)
        {
            // Random.Range(int, int) excludes its maximum, so the roll is 20..25. LEVEL 2, roll 22
            // and ratio 1 give 44; the MOREMONEY skin adds half (66), and coin doubling gives 132.
            var coin = (int)(EnemySpawnManager.Instance.LEVEL * Random.Range(20, 26) *
                             baseData.giveMoneyRatio);

            if (PlayerInfo.Instance.myData.mySelectSkin == ECharacter.MOREMONEY)
            {
                coin += coin / 2;
            }

            if (PlayerInfo.Instance.myData.isCoinDouble)
            {
                coin *= 2;
            }
            
            PlayerInfo.Instance.AddCoin(coin, true, 0f, 0.2f);

            UIGameManager.Instance.AddCoin(coin);
        }

        AudioManager.Instance.PlaySFX("IMPACT_Energy_Solid_14_mono");
        GameManager.Instance.DestroyParticle(transform.position);
        Destroy(gameObject);
    }

    protected virtual void DieBefore()
    {
    }

    /// <summary>
    /// While a self-bomb is pending the red stays, because the fade back to white is skipped.
    /// </summary>
    void HitColor()
    {
        for (int i = 0; i < spriteRenderers.Length; i++)
        {
            if (spriteRenderers[i].color.a > 0.5f) //스폰모션에서 맞았을때 색 적용 방지를 위한
            {
                spriteRenderers[i].DOKill();
                spriteRenderers[i].color = Color.red;

                if (!bombSelf)
                {
                    spriteRenderers[i].DOColor(Color.white, 0.2f).SetDelay(0.1f);
                }
            }
        }
    }

    #endregion

    /// <summary>
    /// 현재 밑에 적이 있는지 체크하기 위한 함수 checkLayer = layer값을 체크하지 않으면 모든 적을 체크함
    /// </summary>
    public bool CheckEnemy(Direction direction, int checkLayer = -1)
    {
        // Casts from the center one grid interval toward the given direction. The own collider is
        // disabled during the cast so the ray cannot hit this enemy, then enabled again.
        int useLayer;

        if (checkLayer != -1)
        {
            useLayer = checkLayer;
        }
        else
        {
            useLayer = enemyLayer;
        }

        var result = false;

        Vector3 direVector = Vector3.down;
        var normalVector = Vector3.zero;
        switch (direction)
        {
            case Direction.UP:
                direVector = Vector3.up;
                normalVector = Vector3.right;
                break;

            case Direction.DOWN:
                direVector = Vector3.down;
                normalVector = Vector3.right;
                break;

            case Direction.LEFT:
                direVector = Vector3.left;
                normalVector = Vector3.up;
                break;

            case Direction.RIGHT:
                direVector = Vector3.right;
                normalVector = Vector3.up;
                break;

            default:
                break;
        }

        int range = 1;
        if (collider2D)
        {
            float interval = EnemySpawnManager.Instance.interval;

            collider2D.enabled = false;
            var hit = Physics2D.Raycast(transform.position, direVector, interval * range, useLayer);
            {
                collider2D.enabled = true;
            }

            if (hit.collider != null)
            {
                result = true;
            }

            if (!result && range != 1)
            {
                var sideHit = Physics2D.Raycast(transform.position + normalVector * interval, direVector,
                    interval * range, useLayer);

                if (sideHit.collider != null)
                {
                    result = true;
                }
            }
        }
        else
            Debug.LogError("collider2d 가 없습니다");

        return result;
    }

    /// <summary>
    /// Caps the target at max HP: myHp 30, max 100 and amount 50 give a target of 80, reached over
    /// 0.7 s.
    /// </summary>
    public void Heal(int amount)
    {
        int setTarget = Mathf.Min(myHpMax, myHp + amount);

        StartCoroutine(HpHealCoroutine(setTarget));
    }

    /// <summary>
    /// Adds only each frame's increment: from 30 toward 80 at ratio 0.5, nowHeal is 55, so 55 − 30
    /// = 25 is added. Damage taken during the heal is kept. Only the sprite bar is refreshed.
    /// </summary>
    IEnumerator HpHealCoroutine(int target)
    {
        int start = myHp;
        int healed = start;
        float totalTime = 0f;
        float duration = 0.7f;

        while (true)
        {
            totalTime += Time.deltaTime;

            float ratio = Mathf.Clamp01(totalTime / duration);

            int nowHeal = (int)Mathf.Lerp(start, target, ratio);
            myHp = Mathf.Min(myHpMax, myHp + nowHeal - healed);
            healed = nowHeal;

            if (hpSpriteBar)
            {
                hpSpriteBar.SetFillAmount(Mathf.Clamp01((float)myHp / (float)myHpMax));
            }

            if (ratio >= 1)
            {
                yield break;
            }

            yield return null;
        }
    }

    #region 몬스터 고유능력들

    /// <summary>
    /// Collisions count only during the enemies' turn and never against other objects tagged Enemy.
    /// </summary>
    void OnCollisionEnter2D(Collision2D other)
    {
        if (GameLogic.Instance.isEnemiesTurn == false) return;

        if (other.gameObject.CompareTag("Enemy"))
        {
            return;
        }

        CollisionAction(other);
    }

    protected virtual void CollisionAction(Collision2D col)
    {
    }

    /// <summary>
    /// 적이 Player 객체랑 충돌 했을때
    /// </summary>
    protected void HitPlayer(Collision2D other, int damage)
    {
        // In reflect mode the damage is halved by integer division (15 gives 7), and that amount
        // hits both the ball and this enemy through Hit.
        var ball = other.transform.GetComponent<BallBase>();
        if (ball != null)
        {
            if (ball.isReflectMode)
            {
                var reflectedDamage = damage / 2;
                ball.HitMe(reflectedDamage);
                Hit(reflectedDamage);
            }
            else
            {
                ball.HitMe(damage);
            }
        }
    }

    #endregion
}
