/*
 * Turns the ball into a laser tank. Grades 0 and 1 hold a hand sprite; grade 2 hides the ball
 * model, makes the body kinematic and builds a separate body and head. TouchPad drag events aim
 * the weapon by setting transform.up, and a fail event sets it back upright. Fire stops the ball
 * and starts LaserFire, which sets GameLogic.enemyTurnDelay until the beam ends, damaging the
 * reported enemies every 0.33 s for up to 3 s. FixedUpdate keeps the unparented tank body on the
 * weapon's position.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
public class Weapon_TankLaser : WeaponBase
{
    /// <summary>
    /// Created unparented at grade 2, so it does not turn when the weapon is aimed; FixedUpdate
    /// copies the position each physics step.
    /// </summary>
    private Transform tankBodyTrans;
    private GameObject tankHead;

    private TankLaser laser;

    /// <summary>
    /// Handlers added here are removed in OnDisable.
    /// </summary>
    private void Awake()
    {
        TouchPad.Instance.dragAction += Direction;
        TouchPad.Instance.failAction += Reset;
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        TouchPad.Instance.dragAction -= Direction;
        TouchPad.Instance.failAction -= Reset;
    }

    /// <summary>
    /// Grade 2 only shows the ball model again; other grades destroy and clear the objects
    /// ModelGenerate collected in myObjList.
    /// </summary>
    protected override void ModelDelete()
    {
        if (tankBodyTrans)
            GameObject.Destroy(tankBodyTrans.gameObject);

        if (tankHead)
            GameObject.Destroy(tankHead);

        if (laser != null)
            GameObject.Destroy(laser.gameObject);

        switch (myData.grade)
        {


            case 2:
                myBall.modelTrans.gameObject.SetActive(true);
                break;
            default:
                for (int i = 0; i < myObjList.Count; i++)
                {
                    Destroy(myObjList[i]);
                }

                myObjList.Clear();
                break;
        }

        // Undoes the kinematic flag set for grade 2 in ModelGenerate, so the ball responds to
        // physics again.
        if (myData.grade == 2 && myBall.rigidbody2D.isKinematic)
        {
            myBall.rigidbody2D.isKinematic = false;
        }
    }

    protected override void ModelGenerate()
    {

        // A kinematic body is moved only by code, not by forces or collisions.
        if (myData.grade == 2)
        {
            myBall.rigidbody2D.isKinematic = true;
        }

        switch (myData.grade)
        {
            //기본형
            case 0:
            //개조
            case 1:
                Sprite weaponSprite = null;
                // Grade-indexed sprite; if gameSprite is shorter than grade + 1 the renderer gets
                // no sprite.
                if (myData.baseData.gameSprite.Length > myData.grade)
                {
                    weaponSprite = myData.baseData.gameSprite[myData.grade];
                }

                GameObject weaponObj = new GameObject("Weapon");
                Transform weaponTrans = weaponObj.transform;
                weaponTrans.SetParent(myBall.rightHandTrans);
                weaponTrans.localPosition = Vector3.zero;
                weaponTrans.localRotation = Quaternion.identity;
                weaponTrans.localScale = Vector3.one;

                SpriteRenderer spriteRenderer = weaponObj.AddComponent<SpriteRenderer>();

                spriteRenderer.sortingLayerID = SortingLayer.NameToID("Objects");

                spriteRenderer.sortingOrder = 10;
                spriteRenderer.sprite = weaponSprite;

                myObjList.Add(weaponObj);
                break;
            //업그레이드형
            case 2:

                GameObject smokeParticlePrefab = Resources.Load<GameObject>("TankSmoke");
                
                if(smokeParticlePrefab!= null)
                {
                    GameObject smokeParticleObj = GameObject.Instantiate(smokeParticlePrefab, transform.position, Quaternion.identity) as GameObject;
                    Transform smokeParticleTrans = smokeParticleObj.transform;
                    smokeParticleTrans.rotation = Quaternion.Euler(90.0f, 0, 0);                    
                    smokeParticleTrans.localScale = Vector3.one * 0.5f;
                }

                tankHead = new GameObject("TankHead");

                tankHead.transform.SetParent(transform);
                tankHead.transform.localPosition = new Vector3(0, 0, -0.5f);
                SpriteRenderer headRender = tankHead.AddComponent<SpriteRenderer>();

                // Grade 2 reads fixed indices 3 and 2, so gameSprite must hold at least four
                // entries.
                headRender.sprite = myData.baseData.gameSprite[3];
                headRender.flipY = true;

                // Not a child of the weapon, so aiming rotates only the head while the body stays
                // upright.
                tankBodyTrans = new GameObject("tankBodyTrans").transform;
                tankBodyTrans.position = transform.position;

                SpriteRenderer bodyRender = tankBodyTrans.gameObject.AddComponent<SpriteRenderer>();

                bodyRender.sprite = myData.baseData.gameSprite[2];

                myBall.modelTrans.gameObject.SetActive(false);

                break;
        }
    }


    void FixedUpdate()
    {
        if (tankBodyTrans == null)
            return;

        if (this.transform.position != tankBodyTrans.position)
        {
            tankBodyTrans.position = this.transform.position;
        }
    }

    void Direction(float strength, Vector3 normalVec, Vector3 controlVec)
    {
        // The laser is fired along -normalVec from this position.
        this.transform.up = normalVec;

    }

    void Reset(float strength, Vector3 normalVec, Vector3 controlVec)
    {
        // Takes the same arguments as Direction so it can be subscribed to failAction.
        this.transform.up = Vector3.up;
    }

    public override void Fire(float strength, Vector3 normalVec, Vector3 controlVec)
    {
        // Stops the ball before the coroutine starts.
        myBall.rigidbody2D.velocity = Vector3.zero;

        StartCoroutine(LaserFire(strength, normalVec, controlVec));

        // Cleared by LaserFire once the laser object is destroyed.
        GameLogic.Instance.enemyTurnDelay = true;     
    }

    private IEnumerator LaserFire(float strength, Vector3 normalVec, Vector3 controlVec)
    {

        // The z angle is read before waiting one physics step, then restored with zero angular
        // velocity, so the ball ends at the angle it had when Fire was called.
        float angleZ = myBall.transform.rotation.eulerAngles.z;

        yield return new WaitForFixedUpdate();

        myBall.rigidbody2D.angularVelocity = 0;
        myBall.transform.rotation = Quaternion.Euler(0, 0, angleZ);

        GameObject src = Resources.Load<GameObject>("TankLaser");
        
        Vector3 startPos;

        // Grade 2 starts the beam 1.1 units along the firing direction -normalVec; other grades
        // start at the weapon's position.
        if (myData.grade == 2)
            startPos = transform.position - normalVec * 1.1f;
        else
            startPos = transform.position;

        if (src != null)
        {
            // Instantiated at the origin; ReadyLaser is given the start position.
            GameObject obj = GameObject.Instantiate(src, Vector3.zero, Quaternion.identity) as GameObject;

            laser = obj.GetComponent<TankLaser>();
        }

        if (laser == null)
            yield break;

        // 0.3 s passes between ReadyLaser and placing the beam.
        laser.ReadyLaser(startPos);

        yield return new WaitForSeconds(0.3f);

        EnemyBase[] enemies;

        // Grade 2 uses SetLaserPositionPass, other grades SetLaserPosition; both return the
        // enemies to damage.
        if (myData.grade == 2)

        {
            enemies = laser.SetLaserPositionPass(startPos, -normalVec, myData.grade);
        }

        else
        {
            enemies = laser.SetLaserPosition(startPos, -normalVec, myData.grade);
        }

        // A null result keeps the beam for 1 s, then removes it, rotates the weapon upright over
        // 0.7 s and releases the enemy turn.
        if (enemies == null)
        {

            yield return new WaitForSeconds(1.0f);

            GameObject.Destroy(laser.gameObject);
            this.transform.DORotate(new Vector3(0, 0, 0), 0.7f, RotateMode.FastBeyond360);

     

            GameLogic.Instance.enemyTurnDelay = false;

            yield break;
        }



        // hitTotalTime keeps its remainder instead of resetting, so ticks fall at 0.33, 0.66 …
        // 2.97 s, nine within the 3 s duration.
        float totalTime = 0;
        float duration = 3.0f;

        float hitTotalTime = 0;
        float hitInterval = 0.33f;

        while (true)
        {
            totalTime += Time.deltaTime;

            hitTotalTime += Time.deltaTime;

            if (hitTotalTime >= hitInterval)
            {
                hitTotalTime -= hitInterval;

                for (int i = 0; i < enemies.Length; i++)
                {
                    // When Hit returns true the enemy list is fetched again from the laser, so
                    // later indices in this pass read the new array.
                    if (enemies[i].Hit(damage))
                    {
                        if (myData.grade != 2)
                        {
                            enemies = laser.SetLaserPosition(startPos, -normalVec, myData.grade);
                            if (enemies.Length < 0)
                            {
                                yield return new WaitForSeconds(1.0f);
                                break;
                            }
                        }

                        else
                        {
                            
                            enemies = laser.SetLaserPositionPass(startPos, -normalVec, myData.grade);

                            if (enemies.Length < 0)
                            {

                                yield return new WaitForSeconds(1.0f);
                                break;
                            }
                        }

                        
                    }
                }
            }

            // Checked after the tick, so a tick that falls due on the last frame still lands.
            if (totalTime >= duration)

            {

                break;

            }

            // Resumes next frame; Time.deltaTime is that frame's duration.
            yield return null;

        }

        // After the damage loop: same teardown as the null case, without the 1 s wait.
        GameObject.Destroy(laser.gameObject);
        this.transform.DORotate(new Vector3(0, 0, 0), 0.7f, RotateMode.FastBeyond360);

        GameLogic.Instance.enemyTurnDelay = false;
    }

}
