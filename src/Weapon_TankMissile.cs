/*
 * Turns the ball into a kinematic missile tank. ModelGenerate hides the ball model and builds an
 * unparented body plus two launcher heads with noses at grade 0, or three at other grades, and
 * takes one pooled "GuideArrow" per head. TouchPad drag aims the weapon and spreads the heads by
 * drag strength while showing the arrows; pointer-up hides the arrows, and fail also resets the
 * aim and head rotation. Fire stops the ball and runs FireMissile, which launches pooled
 * "TankMissile" objects from the heads once, or five times at grade 2, with a recoil on each nose.
 * GameLogic.enemyTurnDelay stays set until the heads start turning back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
public class Weapon_TankMissile : WeaponBase
{
    private Transform tankBodyTrans;
    private GameObject tankHead;

    /// <summary>
    /// One entry per head whose arrow the pool supplied; Direction and FireMissile read trans at
    /// the same index, so heads and arrows line up only when every request succeeded.
    /// </summary>
    List<GameObject> gideLines = new List<GameObject>();

    /// <summary>
    /// Launcher head transforms, children of the weapon: two at grade 0, three otherwise.
    /// </summary>
    Transform[] trans;

    /// <summary>
    /// Nose transforms moved by the firing recoil.
    /// </summary>
    List<Transform> noseTransList = new List<Transform>();

    struct myRaycastInfo
    {
        public Ray2D ray;

        public RaycastHit2D hitInfo;
    }

    private void Awake()
    {
        TouchPad.Instance.dragAction += Direction;
        TouchPad.Instance.pointerUpAction += Reset;
        TouchPad.Instance.failAction += FailReset;
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        TouchPad.Instance.dragAction -= Direction;
        TouchPad.Instance.pointerUpAction -= Reset;
        TouchPad.Instance.failAction -= FailReset;
    }

    /// <summary>
    /// Base cleanup runs first. Arrows are only deactivated since they came from the object pool,
    /// then arrow input, physics and the ball model are restored.
    /// </summary>
    protected override void ModelDelete()
    {
        base.ModelDelete();
 
        if (tankBodyTrans)
            GameObject.Destroy(tankBodyTrans.gameObject);

        for (int i = 0; i < gideLines.Count; i++)
        {
            if (gideLines[i] != null)
                gideLines[i].SetActive(false);
        }

        // Turns back on what ModelGenerate turned off.
        SwipeTiming.Instance.isArrowEnable = true;

        if(myBall && myBall.rigidbody2D)
            myBall.rigidbody2D.isKinematic = false;

        if(myBall && myBall.modelTrans)
        myBall.modelTrans.gameObject.SetActive(true);
    }

    protected override void ModelGenerate()
    {
  
        // Kinematic so forces and collisions do not move the tank while it aims and fires.
        myBall.rigidbody2D.isKinematic = true;

        SwipeTiming.Instance.isArrowEnable = false;

        GameObject smokeParticlePrefab = Resources.Load<GameObject>("TankSmoke");

        if (smokeParticlePrefab != null)
        {
            GameObject smokeParticleObj = GameObject.Instantiate(smokeParticlePrefab, transform.position, Quaternion.identity) as GameObject;
            Transform smokeParticleTrans = smokeParticleObj.transform;
                smokeParticleTrans.rotation = Quaternion.Euler(90.0f, 0, 0);
                smokeParticleTrans.localScale = Vector3.one * 0.5f;
        }

        // Three sprites per grade (body, head, nose) at indices grade*3 to grade*3+2; grade 2
        // reads indices 6 to 8, so gameSprite needs nine entries for it.
        Sprite bodySprite = myData.baseData.gameSprite[0 + myData.grade * 3];
        Sprite headSprite = myData.baseData.gameSprite[1 + myData.grade * 3];
        Sprite noseSprite = myData.baseData.gameSprite[2 + myData.grade * 3];

        myBall.modelTrans.gameObject.SetActive(false);

        GameObject bodyObj = new GameObject("Body");

        SpriteRenderer bodyRenderer = bodyObj.AddComponent<SpriteRenderer>();

        tankBodyTrans = bodyObj.transform;
        tankBodyTrans.position = transform.position;

        bodyRenderer.sprite = bodySprite;

        myObjList.Add(bodyObj);

        // Grade 0 has two heads at x ±0.125. Other grades place side heads at ±0.134 and add a
        // centre head lower, at y -0.148.
        if (myData.grade == 0)
        {
            trans = new Transform[2];

            GameObject leftHeadObj = new GameObject("LeftHead");
            GameObject leftNoseObj = new GameObject("LeftNose");

            leftHeadObj.transform.SetParent(transform);

            GameObject rightHeadObj = new GameObject("RightHead");
            GameObject rightNoseObj = new GameObject("RightNose");

            rightHeadObj.transform.SetParent(transform);

            SpriteRenderer leftHeadRenderer = leftHeadObj.AddComponent<SpriteRenderer>();
            SpriteRenderer rightHeadRenderer = rightHeadObj.AddComponent<SpriteRenderer>();

            leftHeadRenderer.sprite = headSprite;
            rightHeadRenderer.sprite = headSprite;

            trans[0] = leftHeadObj.transform;
            trans[1] = rightHeadObj.transform;

            trans[0].localPosition = new Vector3(-0.125f, 0, -0.5f);
            trans[1].localPosition = new Vector3(0.125f, 0, -0.5f);

            leftNoseObj.transform.SetParent(trans[0]);
            rightNoseObj.transform.SetParent(trans[1]);

            // Each nose sits 0.2 further along z than its head.
            leftNoseObj.transform.localPosition = new Vector3(0, 0, 0.2f);
            rightNoseObj.transform.localPosition = new Vector3(0, 0, 0.2f);

            SpriteRenderer leftNoseRenderer = leftNoseObj.AddComponent<SpriteRenderer>();
            leftNoseRenderer.sprite = noseSprite;

            SpriteRenderer rightNoseRenderer = rightNoseObj.AddComponent<SpriteRenderer>();
            rightNoseRenderer.sprite = noseSprite;

            myObjList.Add(leftHeadObj);
            myObjList.Add(rightHeadObj);
            myObjList.Add(leftNoseObj);
            myObjList.Add(rightNoseObj);

            noseTransList.Add(leftNoseObj.transform);
            noseTransList.Add(rightNoseObj.transform);
        }

        else
        {
            trans = new Transform[3];
            GameObject leftHeadObj = new GameObject("LeftHead");
            GameObject leftNoseObj = new GameObject("LeftNose");

            leftHeadObj.transform.SetParent(transform);

            GameObject rightHeadObj = new GameObject("RightHead");
            GameObject rightNoseObj = new GameObject("RightNose");

            rightHeadObj.transform.SetParent(transform);

            GameObject centerHeadObj = new GameObject("CenterHead");
            GameObject centerNoseObj = new GameObject("CenterHeadNose");

            centerHeadObj.transform.SetParent(transform);


            SpriteRenderer leftHeadRenderer = leftHeadObj.AddComponent<SpriteRenderer>();
            SpriteRenderer rightHeadRenderer = rightHeadObj.AddComponent<SpriteRenderer>();
            SpriteRenderer centerHeadRenderer = centerHeadObj.AddComponent<SpriteRenderer>();

            leftHeadRenderer.sprite = headSprite;
            rightHeadRenderer.sprite = headSprite;
            centerHeadRenderer.sprite = headSprite;

            trans[0] = leftHeadObj.transform;
            trans[1] = rightHeadObj.transform;
            trans[2] = centerHeadObj.transform;

            trans[0].localPosition = new Vector3(-0.134f, 0, -0.3f);
            trans[1].localPosition = new Vector3(0.134f, 0, -0.3f);
            trans[2].localPosition = new Vector3(0, -0.148f, -0.5f);

            leftNoseObj.transform.SetParent(trans[0]);
            rightNoseObj.transform.SetParent(trans[1]);
            centerNoseObj.transform.SetParent(trans[2]);

            leftNoseObj.transform.localPosition = new Vector3(0, 0, 0.2f);
            rightNoseObj.transform.localPosition = new Vector3(0, 0, 0.2f);
            centerNoseObj.transform.localPosition = new Vector3(0, 0, 0.2f);

            SpriteRenderer leftNoseRenderer = leftNoseObj.AddComponent<SpriteRenderer>();
            leftNoseRenderer.sprite = noseSprite;

            SpriteRenderer rightNoseRenderer = rightNoseObj.AddComponent<SpriteRenderer>();
            rightNoseRenderer.sprite = noseSprite;

            SpriteRenderer centerNoseRenderer = centerNoseObj.AddComponent<SpriteRenderer>();
            centerNoseRenderer.sprite = noseSprite;

            myObjList.Add(leftHeadObj);
            myObjList.Add(rightHeadObj);
            myObjList.Add(centerHeadObj);

            myObjList.Add(leftNoseObj);
            myObjList.Add(rightNoseObj);
            myObjList.Add(centerNoseObj);

            noseTransList.Add(leftNoseObj.transform);
            noseTransList.Add(rightNoseObj.transform);
            noseTransList.Add(centerNoseObj.transform);

        }


        // Distance from a head to its arrow and missile spawn point; grade 0 uses the larger
        // value.
        float dist = 0.416f;
        if (myData.grade == 0)
            dist = 0.479f;

        for (int i = 0; i < trans.Length; i++)
        {

            GameObject obj = null;
            // Placed along +up here, but Direction moves each arrow along -up before it is shown.
            if (ObjectPoolManager.TryGetNextObject("GuideArrow", trans[i].position + trans[i].up * dist, Quaternion.identity, out obj))
            {
                gideLines.Add(obj);
            }
        }

        // Arrows start hidden until the first drag past TouchPad.limitRange.
        foreach (var v in gideLines)
            v.SetActive(false);
    }


    /// <summary>
    /// Same follow step as the laser tank: the unparented body tracks the weapon each physics step.
    /// </summary>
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
        float dist = 0.416f;
        if (myData.grade == 0)
            dist = 0.479f;

        this.transform.up = normalVec;

        // Maps strength from the range TouchPad.limitRange..1 onto 0..1, clamped, so strength at
        // or below limitRange gives 0.
        float lerp = Mathf.InverseLerp(TouchPad.limitRange, 1.0f, strength);

        if (myData.grade == 0)
        {
            // Heads splay symmetrically, grade 0 from -5° to 60° and other grades from -10° to
            // 80°; lerp 0.5 at grade 0 gives 27.5°, so the left head turns -27.5° and the right
            // +27.5°. The centre head is not rotated.
            float angle = Mathf.Lerp(-5.0f, 60.0f, lerp);

            trans[0].localRotation = Quaternion.Euler(0, 0, -angle);
            trans[1].localRotation = Quaternion.Euler(0, 0, angle);
        }
        else
        {
            float angle = Mathf.Lerp(-10.0f, 80.0f, lerp);

            trans[0].localRotation = Quaternion.Euler(0, 0, -angle);
            trans[1].localRotation = Quaternion.Euler(0, 0, angle);
        }


        if (lerp > 0)
        {
            for (int i = 0; i < gideLines.Count; i++)
            {

                if (gideLines[i].activeSelf == false)
                    gideLines[i].SetActive(true);

                // Each arrow sits dist units along its head's -up and points that way, the
                // direction FireMissile launches in.
                gideLines[i].transform.position = trans[i].position + -trans[i].up * dist;
                gideLines[i].transform.up = -trans[i].up;

            }
        }

        else
        {
            // A drag at or below limitRange hides the arrows.
            for (int i = 0; i < gideLines.Count; i++)
            {
                if (gideLines[i].activeSelf == true)
                    gideLines[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Failed input: aim set upright, arrows hidden, heads tweened back to zero rotation over 0.5
    /// s.
    /// </summary>
    private void FailReset(float strength, Vector3 normalVec, Vector3 controlVec)
    {
        this.transform.up = Vector3.up;

        for (int i = 0; i < gideLines.Count; i++)
        {
            gideLines[i].SetActive(false);
        }

        for (int i = 0; i < trans.Length; i++)
        {
            trans[i].DOLocalRotate(Vector3.zero, 0.5f, RotateMode.Fast);
        }
    }

    /// <summary>
    /// Leaves the aim and head rotation as they are and only hides the arrows.
    /// </summary>
    private void Reset(float strength, Vector3 normalVec, Vector3 controlVec)
    {
        for(int i = 0; i < gideLines.Count; i++)
        {
            gideLines[i].SetActive(false);
        }
    }

    void ActiveGuideArrow(float strength, Vector3 normalVec, Vector3 controlVec)
    {
       
    }

    void InActiveGuideArrow(float strength, Vector3 normalVec, Vector3 controlVec)
    {

    }

    public override void Fire(float strength, Vector3 normalVec, Vector3 controlVec)
    {
        if (myBall)
            myBall.rigidbody2D.velocity = Vector3.zero;

        StartCoroutine(FireMissile(strength, normalVec, controlVec));

        GameLogic.Instance.enemyTurnDelay = true;
    }

    private IEnumerator FireMissile(float strength, Vector3 normalVec, Vector3 controlVec)
    {
        float dist = 0.416f;
        if (myData.grade == 0)
            dist = 0.479f;

        // One volley at grades 0 and 1, five at grade 2, 0.2 s apart.
        int count = 1;

        if (myData.grade == 2)
            count = 5;

        for(int i = 0; i < count; i++)
        {
            for (int a = 0; a < gideLines.Count; a++)
            {
                    // One missile per arrow, from dist units along the head's -up and flying that
                    // way; the loop is bounded by gideLines.Count.
                    Fire(trans[a].position + -trans[a].up * dist, -trans[a].up);
                
            }

            for(int b = 0; b < noseTransList.Count; b++)
            {
                Transform noseTrans = noseTransList[b];

                // A recoil lasts 0.1 s out plus 0.25 s back, longer than the 0.2 s between
                // volleys, so the previous tween is killed and the nose snapped back before the
                // next one starts.
                noseTrans.DOKill();

                noseTrans.localPosition = Vector3.zero;

                noseTrans.DOLocalMoveY(0.18f, 0.1f).OnComplete(delegate () { noseTrans.DOLocalMoveY(0, 0.25f); });
              
            }

            yield return new WaitForSeconds(0.2f);

        }

        // After the last volley, a 0.8 s pause; then heads and weapon tween back, and the enemy
        // turn is released without waiting for the tweens.
        yield return new WaitForSeconds(0.8f);

        for (int i = 0; i < trans.Length; i++)
        {


            trans[i].DOLocalRotate(Vector3.zero, 0.5f, RotateMode.Fast);

        }

        transform.DORotate(Vector3.zero, 0.6f, RotateMode.Fast);

        GameLogic.Instance.enemyTurnDelay = false;

    }

    void Fire(Vector2 pos, Vector3 normal)
    {
        GameObject obj;

        if (ObjectPoolManager.TryGetNextObject("TankMissile", pos, 
            Quaternion.identity, out obj))
        {
            var missile = obj.GetComponent<TankMissile>();
            // Missiles carry the ball's MyDamage, not this weapon's damage field.
            missile.damage = myBall.MyDamage;
            missile.Fire(normal);
        }
    }
}
