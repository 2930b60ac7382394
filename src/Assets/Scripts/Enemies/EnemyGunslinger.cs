/*
 * An enemy that picks one of two attacks at random on each action. The shotgun attack runs three
 * rounds. Each round leaves smoke, teleports inside the map bounds, turns, fades the sprites back
 * in, fires a ten-pellet spread, and plays recoil, pump and shell effects. The pistol attack fires
 * ten paired shots from both hands 0.15 s apart. Both attacks turn off the model Animator while
 * they pose transforms by hand, and they turn it back on at the end. No extra data is saved or
 * loaded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class EnemyGunslinger : EnemyBase
{
    [SerializeField]
    Animator modelAnim;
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
    Transform shotgunTrans;
    [SerializeField]
    Transform shotgunFireTrans;
    [SerializeField]
    Transform shotgunPumpTrans;
    [SerializeField]
    GameObject[] pumpHands;
    [SerializeField]
    GameObject projectileSrc;
    [SerializeField]
    ParticleSystem[] shotgunMuzzle;
    [SerializeField]
    ParticleSystem shotgunTanP;
    [SerializeField]
    ParticleSystem[] pistolTanP;
    [SerializeField]
    ParticleSystem[] particles;

    [SerializeField]
    GameObject blackSmokeSrc;

    const float moveSpeed = 5;

    Transform shadowTrans;

    bool isCollision;

    Vector3[] dirs = new Vector3[36];

    bool moving = true;

    public override void Action()
    {
        // The int overload excludes the upper bound, so the result is 0 or 1 with equal chance.
        int randAction = Random.Range(0, 2);
        switch (randAction)
        {
            case 0:
                StartCoroutine(ShotGun());
                break;
            case 1:
                StartCoroutine(Pistol());
                break;
        }

        moving = !moving;
    }
    protected override void Awake()
    {
        base.Awake();

        shadowTrans = transform.Find("Shadow");

        // The pump hands stay hidden until a shotgun round shows them.
        foreach (var v in pumpHands)
        {
            v.SetActive(false);
        }
    }
    IEnumerator ShotGun()
    {
        // The Animator is turned off so it does not drive the model while the shotgun pose is set
        // by hand. The pistol pivots are hidden for the same stretch.
        modelAnim.enabled = false;
        leftHandPivot.gameObject.SetActive(false);
        rightHandPivot.gameObject.SetActive(false);

        foreach (var v in pumpHands)
        {
            v.SetActive(true);
        }
        shotgunTrans.localPosition = new Vector3(-0.693f, 0.441f, 0.5f);
        shotgunTrans.localRotation = Quaternion.Euler(0, 0, 90);

        float offset = 1.3f;

        // The colors are saved in the same order as srs, so beforeColors[j] restores srs[j] later.
        var srs = GetComponentsInChildren<SpriteRenderer>();
        var beforeColors = new List<Color>();
        
        foreach(var v in srs)
            beforeColors.Add(v.color);

        for (int i = 0; i < 3; i++)
        {
            // The smoke is spawned before the move, so it marks the spot the enemy leaves.
            Instantiate(blackSmokeSrc, transform.position, Quaternion.identity);

            // The 1.3 inset keeps the teleport target at least 1.3 units inside every map edge.
            var randomPos = new Vector3(Random.Range(ConstValue.MapSizeMinX + offset, ConstValue.MapSizeMaxX - offset),
                                        Random.Range(ConstValue.MapSizeMinY + offset, ConstValue.MapSizeMaxY - offset), 
                                        0);
            transform.position = randomPos;
            // A 50% chance: either turn to face along the line from the player, or spin only the
            // model to a random angle.
            if (Random.Range(0f, 100f) < 50f)
            {
                var p1 = transform.position;
                p1.z = 0;
                var p2 = GameLogic.Instance.player[0].transform.position;
                p2.z = 0;
                // p1 - p2 points from the first player toward this enemy. Z is zeroed so the
                // facing stays in the 2D plane, then a random ±30 degree twist is added.
                var dir = p1 - p2;
                transform.up = dir;

                transform.Rotate(0, 0, Random.Range(-30f, 30f), Space.Self);
            }
            else
            {
                // Only modelTrans turns here. The root keeps the rotation it had from the previous
                // round.
                modelTrans.rotation = Quaternion.Euler(0, 0, Random.Range(0, 360f));
            }

            // The sprites become fully transparent white, then tween back to their saved colors
            // over 1 s after 0.15 s, so the enemy fades in at the new spot.
            foreach(var v in srs)
                v.color = new Color(1f, 1f, 1f, 0f);

            for(int j = 0; j < srs.Length; j++)
                srs[j].DOColor(beforeColors[j], 1f).SetDelay(0.15f);

            // A 0.6 s warning before the blast.
            yield return new WaitForSeconds(0.6f);
            shotgunFireTrans.localRotation = Quaternion.Euler(0, 0, 90);

            foreach(var v in shotgunMuzzle)
            {
                v.Emit(6);
            }

            AudioManager.Instance.PlaySFX("shotgun_fire");
            // Ten pellets, each fired after turning the fire point to a random 60 to 120 degrees.
            // That is a 60 degree spread around the 90 degree rest angle set above.
            for (int j = 0; j < 10; j++)
            {
                shotgunFireTrans.localRotation = Quaternion.Euler(0, 0, Random.Range(60f, 120f));
                Fire(shotgunFireTrans.position, shotgunFireTrans.up);
            }

            // Recoil: the gun jumps up to y 0.72, then eases back to its rest height 0.441 over
            // 0.25 s.
            shotgunTrans.localPosition = new Vector3(-0.693f, 0.72f, 0.5f);
            shotgunTrans.DOLocalMoveY(0.441f, 0.25f);
            yield return new WaitForSeconds(0.4f);
            // The pump slides to x -1 in 0.07 s, and only when that finishes does it go back to
            // -1.37 over 0.3 s.
            shotgunPumpTrans.DOLocalMoveX(-1, 0.07f).OnComplete(() => 
            {
                shotgunPumpTrans.DOLocalMoveX(-1.37f, 0.3f);
            });
            AudioManager.Instance.PlaySFX("RELOAD_Pump_stereo");

            // The shell comes out when the pump's first stroke has had time to finish.
            yield return new WaitForSeconds(0.07f);
            shotgunTanP.transform.forward = Vector3.up;
            shotgunTanP.Emit(1);

            // One round lasts 0.6 + 0.4 + 0.07 + 0.8 = 1.87 s, so three rounds take about 5.6 s.
            yield return new WaitForSeconds(0.8f);
        }

        // Undoes the shotgun-only setup before the action ends.
        foreach(var v in pumpHands)
        {
            v.SetActive(false);
        }

        modelAnim.enabled = true;
        leftHandPivot.gameObject.SetActive(true);
        rightHandPivot.gameObject.SetActive(true);

        yield return null;
        ActionOver();
    }

    IEnumerator Pistol()
    {
        modelAnim.enabled = false;
        // The arms start from a fixed pose, 90 and -90 degrees, each time.
        leftHandPivot.localRotation = Quaternion.Euler(0, 0, 90);
        rightHandPivot.localRotation = Quaternion.Euler(0, 0, -90);
        // Ten pairs of shots 0.15 s apart take about 1.5 s.
        for (int i = 0; i < 10; i++)
        {
            AudioManager.Instance.PlaySFX("SHOCK_RIFLE_Deep_Dropping_Tail_02_mono");
            Fire(leftHand.position, leftHand.up);
            Fire(rightHand.position, rightHand.up);

            leftGun.Translate(0.13f, 0, 0, Space.Self);
            leftGun.DOLocalMoveX(-0.13f, 0.1f).SetRelative();

            rightGun.Translate(-0.13f, 0, 0, Space.Self);
            rightGun.DOLocalMoveX(0.13f, 0.1f).SetRelative();

            // Relative swings, so each pivot turns a further 10 degrees per shot while the burst
            // goes on.
            leftHandPivot.DORotate(new Vector3(0, 0, -10), 0.15f).SetRelative().SetDelay(0.05f);
            rightHandPivot.DORotate(new Vector3(0, 0, 10), 0.15f).SetRelative().SetDelay(0.05f);
            
            foreach(var v in pistolTanP)
            {
                v.transform.forward = Vector3.up;
                v.Emit(1);
            }
            
            foreach(var v in particles)
            {
                v.Emit(6);
            }
            yield return new WaitForSeconds(0.15f);
        }

        yield return null;

        leftHandPivot.DOLocalRotate(new Vector3(0, 0, 8), 0.2f);
        // The Animator comes back only when this 0.2 s tween completes. ActionOver below runs at
        // once and does not wait for it.
        rightHandPivot.DOLocalRotate(new Vector3(0, 0, -8), 0.2f).OnComplete(() => 
        {
            modelAnim.enabled = true;
        });
        ActionOver();

    }

    /// <summary>
    /// Same projectile setup as the shotgun and pistol use: aim by up axis, copy MyDamage, launch
    /// with no delay.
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
    /// <summary>
    /// This enemy stores no extra data, so the in-game save and load add and read nothing.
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
    protected override void CollisionAction(Collision2D other) {}
}
