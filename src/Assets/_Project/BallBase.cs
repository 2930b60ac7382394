/*
 * Runs a player ball in a turn-based shooting game. Awake caches components and the "Model"
 * hierarchy, Start creates the HP sprite bar and snapshots sprite colours, and SetInventoryData
 * turns inventory records into attack, critical, royal-power and HP stats. SetTurn hooks Fire to
 * the touch pad; Fire runs the subclass hook Fire_Real, then every attached WeaponBase, then item
 * durability and mana cost. HP changes from HitMe, AddHeal, SetHp and SetBeforeHp are all pushed
 * to both the world-space bar and the UI manager. Dragging jitters the model in proportion to drag
 * strength, and Freeze tints the sprites until turn-end calls count it down.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(Rigidbody2D))]
public class BallBase : MonoBehaviour
{
    [HideInInspector]
    public Rigidbody2D rigidbody2D;
    [HideInInspector]
    public Transform transform;
    [HideInInspector]
    public Collider2D collider2D;
    [HideInInspector]
    public CircleCollider2D circleCollider2D;

    public ECharacter myType;
    public EWeapon nowSelectWeapon;
    [HideInInspector]
    public Transform modelTrans;
    [HideInInspector]
    public Transform leftHandTrans;
    [HideInInspector]
    public Transform rightHandTrans;

    public bool isReflectMode = false;

    /// <summary>
    /// Reset to the current position each time the object is enabled.
    /// </summary>
    protected Vector2 prevPositoin = Vector2.zero;

    private int playerIndex;

    [SerializeField]
    private float hpBarScale = 1f;

    protected HpBar hpBar;
    public int myHp;
    public int myHpMax;
    protected List<WeaponBase> weapons = new List<WeaponBase>();
    private int myBonusATK = 0;
    private float royalPower = 0f;
    private int myCriticalPercent = 0;

    /// <summary>
    /// Starts true with zero strength, so LateUpdate tweens the model to the origin until the first
    /// drag sets a real strength.
    /// </summary>
    private bool isShaking = true;
    private float shakeIntervalTime = 0.03f;
    private float shakeStrength = 0f;
    private float totalTime = 0f;

    private Vector3 prevPos;

    public bool isStop { get; protected set; }
    public bool isInvincible { get; protected set; }

    private int hpTarget = 0;

    public GhostSprites ghostSprites { get; private set; }

    public ParticleSystem particleSystem { get; private set; }

    /// <summary>
    /// Setting the index immediately repaints HP and level in that player's UI slot, because
    /// UIGameManager addresses slots by this index.
    /// </summary>
    public int PlayerIndex
    {
        get
        {
            return playerIndex;
        }
        set
        {
            playerIndex = value;

            RefreshAll();
        }
    }

    public HpSpriteBar hpSpriteBar { get; private set; }

    public bool isDie { get; private set; }
    private int freezeTime;

    private List<Color> colorList = new List<Color>();
    private SpriteRenderer[] spriteRenderers;


    /// <summary>
    /// Recomputed on every read, including a fresh random roll. Example: ATK 10, weapon 5, bonus 3
    /// gives 18; royalPower 0.5 adds 9 for 27; the MAMORU skin with no weapon adds 13 for 40; the
    /// ±20% roll then gives 32 to 48 after int truncation.
    /// </summary>
    public int MyDamage
    {
        get
        {
            int damage = PlayerInfo.Instance.myData.ATK;
            if (nowSelectWeapon != EWeapon.NONE)
            {
                MyInventoryWeapon myWeapon = InventoryManager.Instance.GetInventoryWeaponData(nowSelectWeapon);
                if (myWeapon != null)
                {
                    int weaponDamage = myWeapon.ATK;
                    damage += weaponDamage;
                }
            }
            damage += myBonusATK;
            damage += (int)(damage * royalPower);
            // The skin tested here is the player's selected skin, not myType.
            if (PlayerInfo.Instance.myData.mySelectSkin == ECharacter.MAMORU && nowSelectWeapon == EWeapon.NONE)
            {
                damage += damage / 2;
            }
            int totalDamage = damage + (int)(Random.Range(-0.2f, 0.2f) * damage);
            if (PlayerInfo.Instance.myData.mySelectSkin == ECharacter.BERSERKER)
            {
                // At half HP the ratio is 0.5, so the Lerp returns 1.5 times the rolled damage; at
                // full HP it leaves the damage unchanged.
                float ratio = 1f - (float)myHp / myHpMax;
                totalDamage = (int)Mathf.Lerp(totalDamage, totalDamage * 2, ratio);
            }
            return totalDamage;
        }
    }


    public int MyCriticalPercent
    {
        get
        {
            return myCriticalPercent;
        }
    }

    public MyInventoryCharacter myData { get; private set; }

    /// <summary>
    /// The "Model/Sprite/left hand" and "right hand" children must exist, since the Find results
    /// are dereferenced without checks.
    /// </summary>
    protected virtual void Awake()
    {
        transform = GetComponent<Transform>();
        rigidbody2D = GetComponent<Rigidbody2D>();
        circleCollider2D = GetComponent<CircleCollider2D>();
        collider2D = GetComponent<Collider2D>();
        ghostSprites = GetComponentInChildren<GhostSprites>();
        if(ghostSprites)
        {
            // The ghost trail starts switched off.
            ghostSprites.isEnable = false;
        }

        particleSystem = GetComponentInChildren<ParticleSystem>();

        modelTrans = transform.Find("Model");
        Transform modelSpriteTrans = modelTrans.Find("Sprite");
        leftHandTrans = modelSpriteTrans.Find("left hand");
        rightHandTrans = modelSpriteTrans.Find("right hand");
    }

    private void Start()
    {
        // The bar is placed 0.35 units below the ball and then parented to it, so it follows the
        // ball from then on.
        hpSpriteBar = UI_HpbarManager.Instance.GetNewHpSpriteBar(transform.position + new Vector3(0f, -0.35f, 0f), 1f);
        hpSpriteBar.SetScale(hpBarScale);
        hpSpriteBar.SetParent(transform, false);

        RefreshHp();
        RefreshStatus();

        // The colours are snapshotted in renderer order, with the ghost colour appended last.
        // MyTurnOverCheckFreeze depends on that order to restore them.
        spriteRenderers = GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer item in spriteRenderers)
        {
            colorList.Add(item.color);
        }
        if (ghostSprites)
        {
            colorList.Add(ghostSprites.color);
        }
    }


    protected virtual void OnEnable()
    {
        prevPositoin = transform.position;
        // The drag and release handlers are attached while enabled and removed in OnDisable, so a
        // disabled or dead ball stops shaking.
        TouchPad.Instance.dragAction += Shake;
        TouchPad.Instance.pointerUpAction += ShakeReset;
    }

    protected virtual void OnDisable()
    {
        TouchPad.Instance.dragAction -= Shake;
        TouchPad.Instance.pointerUpAction -= ShakeReset;

        // Both HP bars are destroyed on disable, which also happens when Die deactivates the
        // object.
        if (hpBar != null)
        {
            Destroy(hpBar.gameObject);
        }

        if (hpSpriteBar)
        {
            Destroy(hpSpriteBar.gameObject);
        }
    }

    void ShakeReset(float strength, Vector3 normalVec, Vector3 controlVec)
    {
        if (modelTrans != null)
        {
            // Stops the running jitter tween and snaps the model back to its rest position.
            modelTrans.DOKill();
            modelTrans.localPosition = Vector3.zero;
        }

        isShaking = false;
    }

    void Shake(float strength, Vector3 normalVec, Vector3 controlVec)
    {
        // A strength at TouchPad.limitRange maps to 0 and a strength of 1 maps to 1, clamped in
        // between. The result scales the jitter from 0 to 0.2 units, so a ratio of 0.5 gives 0.1.
        float ratio = Mathf.InverseLerp(TouchPad.limitRange, 1f, strength);
        shakeStrength = Mathf.Lerp(0f, 0.2f, ratio);

        isShaking = true;
    }

    private void LateUpdate()
    {
        if (isShaking)
        {
            totalTime += Time.deltaTime;
            if (totalTime >= shakeIntervalTime)
            {
                // Subtracting the interval instead of zeroing keeps the leftover time, so a new
                // offset is picked every 0.03 s on average regardless of frame rate.
                totalTime -= shakeIntervalTime;
                modelTrans.DOKill();
                // Each step kills the previous tween and moves the model to a fresh random offset
                // within ±shakeStrength.
                modelTrans.DOLocalMove(new Vector3(Random.Range(-shakeStrength, shakeStrength), Random.Range(-shakeStrength, shakeStrength), 0f), shakeIntervalTime);
            }
        }
    }

    private void FixedUpdate()
    {
        // The hpBar is repositioned only on physics steps where the ball actually moved.
        if (prevPos != transform.position)
        {
            if (hpBar)
            {
                hpBar.SetPosition(transform.position);
            }
        }

        prevPos = transform.position;
    }

    public void AddHeal(int amount)
    {
        // At least 1 HP is always healed, and the target is capped at myHpMax. Example: 80/100
        // with 30 aimed gives a target of 100.
        amount = Mathf.Max(1, amount);
        hpTarget = myHp + amount;
        hpTarget = Mathf.Min(myHpMax, hpTarget);

        StartCoroutine("HealCoroutine", hpTarget);
    }

    public void AddHeal(float ratio)
    {
        // Converts a fraction of max HP to an amount. Example: 0.25 of 100 is 25; a result below 1
        // becomes 1.
        int amount = Mathf.Max(1, (int)(myHpMax * ratio));
        AddHeal(amount);
    }

    /// <summary>
    /// The coroutine raises HP from its starting value toward target over 0.2 s. Each frame it adds
    /// only the increase since the previous frame, so damage taken mid-heal is not overwritten and
    /// overlapping heals add up, always capped at myHpMax.
    /// </summary>
    private IEnumerator HealCoroutine(int target)
    {
        float totalTime = 0f;
        float duration = 0.2f;
        int startHp = myHp;
        int healedHp = startHp;
        while (true)
        {
            totalTime += Time.deltaTime;
            float ratio = Mathf.Clamp01(totalTime / duration);

            // Example: from 80 toward 100, at ratio 0.5 nowHp is 90, so 10 is added this frame.
            int nowHp = (int)Mathf.Lerp(startHp, target, ratio);
            myHp = Mathf.Min(myHpMax, myHp + nowHp - healedHp);
            healedHp = nowHp;
            float hpRatio = myHp / (float)myHpMax;
            // This assumes Start has already created hpSpriteBar.
            hpSpriteBar.SetFillAmount(hpRatio);
            UIGameManager.Instance.HpFillAmount(playerIndex, hpRatio, myHp, myHpMax);

            if (ratio >= 1f)
            {
                break;
            }

            yield return null;
        }
    }

    #region Setting
    /// <summary>
    /// 인벤토리 데이터 설정
    /// </summary>
    /// <param name="data"></param>
    public void SetInventoryData(MyInventoryCharacter data, bool isAddSkill = true)
    {
        myData = data;

        myType = myData.baseData.id;
        // When true, a fresh component is created for the equipped weapon. When false, the
        // WeaponBase components already on the object are adopted into the list instead.
        if (isAddSkill)
        {
            if (myData.equippedWeapon != EWeapon.NONE)
            {
                TryAddWeapon(myData.equippedWeapon);
            }
        }
        else
        {
            var weaponInGame = GetComponents<WeaponBase>();
            foreach (var item in weaponInGame)
            {
                weapons.Add(item);
            }
        }

        int maxHpPercent = 0;
        if (myData.baseData.abilityStats != null)
        {
            for (int i = 0; i < myData.baseData.abilityStats.Count; i++)
            {
                // Assignment rather than accumulation means that a later entry of the same ability
                // overwrites an earlier one.
                switch (myData.baseData.abilityStats[i].ability)
                {
                    case EAbility.ATK:
                        myBonusATK = myData.baseData.abilityStats[i].value;
                        break;
                    case EAbility.HEALTH:
                        maxHpPercent = myData.baseData.abilityStats[i].value;
                        break;
                    case EAbility.CRITICALPERCENT:
                        myCriticalPercent = myData.baseData.abilityStats[i].value;
                        break;
                    default:
                        continue;
                }
            }
        }

        // HEALTH is a percentage bonus. Example: 25 becomes 0.25.
        float charRatio = maxHpPercent / 100f;

        int myMainHealth = PlayerInfo.Instance.myData.HEALTH;

        MyInventoryWeapon firstWeapon = InventoryManager.Instance.GetInventoryWeaponData(PlayerInfo.Instance.myData.myFirstWeapon);
        MyInventoryWeapon secondWeapon = InventoryManager.Instance.GetInventoryWeaponData(PlayerInfo.Instance.myData.mySecondWeapon);
        MyInventoryWeapon thirdWeapon = InventoryManager.Instance.GetInventoryWeaponData(PlayerInfo.Instance.myData.myThirdWeapon);

        // The royal percentages of the player's three weapon slots are summed. Example: 10 + 20 +
        // 0 = 30 gives a royalPower of 0.3, which MyDamage applies.
        int royalPercent = 0;
        if (firstWeapon != null)
        {
            royalPercent += firstWeapon.RoyalPercent;
        }
        if (secondWeapon != null)
        {
            royalPercent += secondWeapon.RoyalPercent;
        }
        if (thirdWeapon != null)
        {
            royalPercent += thirdWeapon.RoyalPercent;
        }
        royalPower = royalPercent / 100f;

        // Example: base HEALTH 200 with a 25% bonus sets both current and max HP to 250.
        SetHp(myMainHealth + (int)(myMainHealth * charRatio));
    }

    public bool TryRemoveWeapon(EWeapon weapon)
    {
        bool result = false;

        WeaponBase weaponComp = null;

        // Each enum value is mapped to its component type. Any value without a case, NONE
        // included, leaves weaponComp null and the method returns false.
        switch (weapon)
        {
            case EWeapon.Explosion:
                weaponComp = gameObject.GetComponent<Weapon_Explosion>();
                break;
            case EWeapon.Giant:
                weaponComp = gameObject.GetComponent<Weapon_Giant>();
                break;
            case EWeapon.Lightning:
                weaponComp = gameObject.GetComponent<Weapon_Lightning>();
                break;
            case EWeapon.Twins:
                weaponComp = gameObject.GetComponent<Weapon_Twins>();
                break;
            case EWeapon.OnePunch:
                weaponComp = gameObject.GetComponent<Weapon_OnePunch>();
                break;
            case EWeapon.Lighter:
                weaponComp = gameObject.GetComponent<Weapon_Lighter>();
                break;
            case EWeapon.Knife:
                weaponComp = gameObject.GetComponent<Weapon_Knife>();
                break;
            case EWeapon.Meteor:
                weaponComp = gameObject.GetComponent<Weapon_Meteor>();
                break;
            case EWeapon.Push:
                weaponComp = gameObject.GetComponent<Weapon_Push>();
                break;
            case EWeapon.Teleport:
                weaponComp = gameObject.GetComponent<Weapon_Teleport>();
                break;
            case EWeapon.Triforce:
                weaponComp = gameObject.GetComponent<Weapon_Triforce>();
                break;
            case EWeapon.Trident:
                weaponComp = gameObject.GetComponent<Weapon_Trident>();
                break;
            case EWeapon.Tank_Laser:
                weaponComp = gameObject.GetComponent<Weapon_TankLaser>();
                break;
            case EWeapon.Tank_Misiile:
                weaponComp = gameObject.GetComponent<Weapon_TankMissile>();
                break;
            case EWeapon.BloodSucking:
                weaponComp = gameObject.GetComponent<Weapon_Bloodsucking>();
                break;
            case EWeapon.Wing:
                weaponComp = gameObject.GetComponent<Weapon_Wing>();
                break;
            case EWeapon.Fan:
                weaponComp = gameObject.GetComponent<Weapon_Fan>();
                break;
            case EWeapon.Poop:
                weaponComp = gameObject.GetComponent<Weapon_Poop>();
                break;
            case EWeapon.Reflect:
                weaponComp = gameObject.GetComponent<Weapon_Reflect>();
                break;
            case EWeapon.Ball:
                weaponComp = gameObject.GetComponent<Weapon_Ball>();
                break;
        }

        if (weaponComp != null)
        {
            if (weapons.Contains(weaponComp))
            {
                weapons.Remove(weaponComp);
            }
            // Destroy removes the component at the end of the frame, but it is already gone from
            // the list, so Fire no longer calls it.
            Destroy(weaponComp);
            result = true;
        }

        return result;
    }

    public bool TryAddWeapon(EWeapon weapon)
    {
        bool result = false;

        WeaponBase weaponComp = null;

        // AddComponent always creates a new instance, so adding the same weapon twice leaves two
        // components, both in the list.
        switch (weapon)
        {
            case EWeapon.Explosion:
                weaponComp = gameObject.AddComponent<Weapon_Explosion>();
                break;
            case EWeapon.Giant:
                weaponComp = gameObject.AddComponent<Weapon_Giant>();
                break;
            case EWeapon.Lightning:
                weaponComp = gameObject.AddComponent<Weapon_Lightning>();
                break;
            case EWeapon.Twins:
                weaponComp = gameObject.AddComponent<Weapon_Twins>();
                break;
            case EWeapon.OnePunch:
                weaponComp = gameObject.AddComponent<Weapon_OnePunch>();
                break;
            case EWeapon.Lighter:
                weaponComp = gameObject.AddComponent<Weapon_Lighter>();
                break;
            case EWeapon.Knife:
                weaponComp = gameObject.AddComponent<Weapon_Knife>();
                break;
            case EWeapon.Meteor:
                weaponComp = gameObject.AddComponent<Weapon_Meteor>();
                break;
            case EWeapon.Push:
                weaponComp = gameObject.AddComponent<Weapon_Push>();
                break;
            case EWeapon.Teleport:
                weaponComp = gameObject.AddComponent<Weapon_Teleport>();
                break;
            case EWeapon.Triforce:
                weaponComp = gameObject.AddComponent<Weapon_Triforce>();
                break;
            case EWeapon.Trident:
                weaponComp = gameObject.AddComponent<Weapon_Trident>();
                break;
            case EWeapon.Tank_Laser:
                weaponComp = gameObject.AddComponent<Weapon_TankLaser>();
                break;
            case EWeapon.Tank_Misiile:
                weaponComp = gameObject.AddComponent<Weapon_TankMissile>();
                break;
            case EWeapon.BloodSucking:
                weaponComp = gameObject.AddComponent<Weapon_Bloodsucking>();
                break;
            case EWeapon.Wing:
                weaponComp = gameObject.AddComponent<Weapon_Wing>();
                break;
            case EWeapon.Fan:
                weaponComp = gameObject.AddComponent<Weapon_Fan>();
                break;
            case EWeapon.Poop:
                weaponComp = gameObject.AddComponent<Weapon_Poop>();
                break;
            case EWeapon.Reflect:
                weaponComp = gameObject.AddComponent<Weapon_Reflect>();
                break;
            case EWeapon.Ball:
                weaponComp = gameObject.AddComponent<Weapon_Ball>();
                break;
        }

        if (weaponComp != null)
        {
            weapons.Add(weaponComp);
            // The component is configured with the inventory record for this weapon.
            weaponComp.SetData(InventoryManager.Instance.GetInventoryWeaponData(weapon));
            result = true;
        }

        return result;
    }
    #endregion

    #region RefreshInfo
    public void RefreshAll()
    {
        RefreshHp();
        RefreshLevel();
    }

    private void RefreshLevel()
    {
        // Updates the player's level display.
        UIGameManager.Instance.SetLevel(playerIndex, (int)PlayerInfo.Instance.myData.playerLevel);
    }

    private void RefreshStatus()
    {
        UIGameManager.Instance.SetCharacterStatus(playerIndex, this);
    }

    /// <summary>
    /// HP 갱신
    /// </summary>
    public void RefreshHp()
    {
        //HpBar 갱신
        float ratio = Mathf.Clamp01((float)myHp / myHpMax);
        // The ratio is clamped to 0–1 before display, while the raw HP numbers are passed
        // alongside it.
        UIGameManager.Instance.HpFillAmount(PlayerIndex, ratio, myHp, myHpMax);

        if(hpSpriteBar)
        {
            hpSpriteBar.SetFillAmount(ratio);
        }
    }

    /// <summary>
    /// MaxHp 외부 설정
    /// </summary>
    public void SetHp(int hp)
    {
        // Sets both values, so the ball starts at full HP.
        myHp = myHpMax = hp;

        RefreshHp();
    }

    /// <summary>
    /// Restores a stored HP state where current HP may be below the maximum.
    /// </summary>
    public void SetBeforeHp(int hp, int maxHp)
    {
        myHpMax = maxHp;
        myHp = hp;

        RefreshHp();
    }
    #endregion

    #region ForGameLogic
    /// <summary>
    /// Calls must be paired: each call with true adds one more subscription, so two calls would
    /// fire twice per swipe.
    /// </summary>
    public void SetTurn(bool active)
    {
        if (active)
        {
            TouchPad.Instance.successAction += Fire;
        }
        else
        {
            TouchPad.Instance.successAction -= Fire;
        }
    }

    /// <summary>
    /// Order matters here. The perfect-timing effects and Fire_Real come first, then the weapons
    /// and item durability are skipped once the game is cleared, and mana is charged last.
    /// </summary>
    public void Fire(float strength, Vector3 normalVec, Vector3 controlVec)
    {
        isStop = false;
        if (SwipeTiming.Instance.IsPerfectTiming)
        {
            UIGameManager.Instance.PerfectShot();
            GameManager.Instance.PerfectParticle();
        }

        Fire_Real(strength, normalVec, controlVec, SwipeTiming.Instance.IsPerfectTiming);

        if(!GameLogic.Instance.isGameClear)
        {
            foreach (var weapon in weapons)
            {
                weapon.Fire(strength, normalVec, controlVec);
            }

            if (PlayerInfo.Instance.myData.myItem != EWeapon.NONE)
            {
                // One durability point is used per shot; at zero the item's weapon component is
                // removed and the slot is emptied.
                PlayerInfo.Instance.myData.itemDurabilityTime--;
                if(PlayerInfo.Instance.myData.itemDurabilityTime <= 0)
                {
                    UIGameManager.Instance.status[0].SetItemSlot(null);
                    TryRemoveWeapon(PlayerInfo.Instance.myData.myItem);
                    PlayerInfo.Instance.myData.myItem = EWeapon.NONE;
                }
                // The fill shows remaining durability over ConstValue.durabilityMax. Example: 3 of
                // 10 gives 0.3. Item UI always goes to status slot 0.
                UIGameManager.Instance.status[0].SetItemDurabilityFillAmount((int)PlayerInfo.Instance.myData.itemDurabilityTime / (float)ConstValue.durabilityMax);
            }
        }

        if (nowSelectWeapon != EWeapon.NONE)
        {
            WeaponData data = WeaponDataManager.Instance.GetWeaponData(nowSelectWeapon);

            bool checkTwins = false;
            Weapon_Twins twinsComp = GetComponent<Weapon_Twins>();
            // The cost is skipped when the Twins component has isSecond set.
            if (twinsComp != null && twinsComp.isSecond)
            {
                checkTwins = true;
            }

            if (!checkTwins)
            {
                GameLogic.Instance.UseCost(data.useCost);
            }

            UIGameManager.Instance.ManaUseOff();
        }
    }

    /// <summary>
    /// Empty hook that subclasses override to perform the actual launch.
    /// </summary>
    protected virtual void Fire_Real(float strength, Vector3 normalVec, Vector3 controlVec, bool isPerfect)
    {

    }

    public void HitMe(int damage)
    {
        if (isInvincible)
        {
            return;
        }

        // Invincibility starts before damage is applied, so further hits during the blink are
        // ignored.
        Invincible();

        // During the tutorial HP stays unchanged, though the damage text, shake and blood screen
        // still play.
        if (!PlayerInfo.Instance.myData.isTutorialPlaying)
        {
            myHp -= damage;
        }
        else
        {
            UIGameManager.Instance.TutoNoDamageActive();
        }

        UIGameManager.Instance.DamageText(transform.position + new Vector3(Random.Range(-0.2f, 0.2f), Random.Range(0.5f, 0.7f), 0f), damage, EDamageType.NORMAL);
        GameManager.Instance.CameraShakeRotation(0.2f, 0.5f);

        UIGameManager.Instance.BloodScreen();

        // HP is clamped to 0 before Die deactivates the object.
        if (myHp <= 0)
        {
            myHp = 0;
            Die();
            AudioManager.Instance.PlaySFX("player_destroy");
        }
        else
        {
            AudioManager.Instance.PlaySFX("8BIT_RETRO_Hit_Bump_Deep_Zap_mono");
        }

        RefreshHp();
    }

    private void Invincible()
    {
        isInvincible = true;
        StartCoroutine(InvincibleBlink());
    }

    /// <summary>
    /// Alpha fades out over 0.09 s and back in over 0.09 s. After those two phases (about 0.18 s)
    /// every renderer is forced to alpha 1 and invincibility ends. Renderers are re-fetched on each
    /// call and destroyed ones are skipped.
    /// </summary>
    private IEnumerator InvincibleBlink()
    {
        bool invisibleOn = true;
        SpriteRenderer[] srs = GetComponentsInChildren<SpriteRenderer>();
        float totalTime = 0f;
        float duration = 0.09f;

        int maxTime = 2;
        int nowTime = 0;
        while (true)
        {
            totalTime += Time.deltaTime;
            float ratio = Mathf.Clamp01(totalTime / duration);
            float alpha = ratio;
            if (invisibleOn)
            {
                alpha = 1f - ratio;
            }

            foreach (var item in srs)
            {
                if(item == null)
                {
                    continue;
                }

                Color color = item.color;
                color.a = alpha;
                item.color = color;
            }

            if (totalTime >= duration)
            {
                totalTime = 0f;
                invisibleOn = !invisibleOn;
                nowTime++;
            }

            if (nowTime >= maxTime)
            {
                break;
            }

            yield return null;
        }

        foreach (var item in srs)
        {
            if (item != null)
            {
                Color color = item.color;
                color.a = 1f;
                item.color = color;
            }
        }

        isInvincible = false;
    }

    private void InvincibleOff()
    {
        isInvincible = false;
    }

    public void Die()
    {
        isDie = true;
        GameLogic.Instance.DiePlayer();
        // Deactivating last triggers OnDisable, which unhooks the touch events and destroys the HP
        // bars.
        GameManager.Instance.PlayerDestroyParticle(transform.position, myData.baseData.id);
        gameObject.SetActive(false);
    }
    #endregion

    /// <summary>
    /// True while freeze turns remain.
    /// </summary>
    protected bool IsFreezing
    {
        get
        {
            if (freezeTime > 0)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// count is measured in turns. The sprites and ghost are tinted light blue until
    /// MyTurnOverCheckFreeze brings the count to zero.
    /// </summary>
    public void Freeze(int count)
    {
        freezeTime = count;
        GameManager.Instance.IceGenerateParticle(transform.position);

        if (ghostSprites)
        {
            ghostSprites.color = myColor.GetColor(71, 187, 255, 255);
        }

        foreach (SpriteRenderer item in spriteRenderers)
        {
            item.color = myColor.GetColor(71, 187, 255, 255);
        }
    }

    public void MyTurnOverCheckFreeze()
    {
        if (freezeTime <= 0)
        {
            return;
        }

        // Example: Freeze(2) needs two turn-end calls. On the second, the colours snapshotted in
        // Start are restored by index, and the ghost takes the last snapshot entry.
        if (--freezeTime <= 0)
        {
            GameManager.Instance.IceGenerateParticle(transform.position);
            for (int i = 0; i < spriteRenderers.Length; i++)
            {
                spriteRenderers[i].color = colorList[i];
            }

            if (ghostSprites)
            {
                ghostSprites.color = colorList[colorList.Count - 1];
            }
        }
    }
}
