/*
 * An enemy that swings its sickle out and back once per action using DOTween. Each swing is a
 * short wind-up, a spinning throw 3 units ahead of the model, and a return to the rest pose. The
 * weapon collider is on only during the throw. The Model child's rotation is saved and restored as
 * three Euler angles.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemySickle : EnemyBase
{
    [SerializeField]
    private Transform sickleTrans;

    [SerializeField]
    private Transform sickleSpriteTrans;

    [SerializeField]
    private Collider2D weaponCollider;

    private float moveSpeed = 2f;

    protected override void Start()
    {
        base.Start();

        // The sickle deals no damage outside a throw.
        weaponCollider.enabled = false;
        EnemyAttack attack = GetComponentInChildren<EnemyAttack>();
        attack.damage = MyDamage;

    }

    public override void Action()
    {
        StartCoroutine(Throw());
    }

    IEnumerator Throw()
    {
        bool isOver = false;
        // Moves into the wind-up pose over 0.3 s, then pauses a further 0.4 s before the throw.
        sickleTrans.DOLocalMove(new Vector3(0.37f, 0.12f, -0.5f), 0.3f);
        sickleTrans.DOLocalRotate(new Vector3(0, 0, 18), 0.3f);

        yield return new WaitForSeconds(0.7f);
        sickleSpriteTrans.DOLocalRotate(new Vector3(0, 0, -360), 0.3f, RotateMode.Fast).SetRelative(true).SetLoops(-1, LoopType.Incremental).SetEase(Ease.Linear);

        // Throws along the reverse of the model's up axis, then flies back to the rest local
        // position. Only after the return does SickleRotateStop end the spin and set isOver, which
        // releases the wait below.
        sickleTrans.DOMove(transform.position + (-modelTrans.up) * 3, 0.6f).SetEase(Ease.OutSine).OnComplete(() =>
        {
            sickleTrans.DOLocalMove(new Vector3(0.449f, -0.119f, -0.5f), 0.4f).SetEase(Ease.InCubic).OnComplete(() =>
            {
                SickleRotateStop(ref isOver);
            });
        });
        weaponCollider.enabled = true;
        yield return new WaitUntil(() => isOver == true);
        weaponCollider.enabled = false;
        ActionOver();
    }

    private void SickleRotateStop(ref bool over)
    {
        sickleTrans.DOLocalRotate(Vector3.zero, 0.2f);
        // DOKill ends the endless spin tween before the sprite is eased back to zero rotation.
        sickleSpriteTrans.DOKill();
        sickleSpriteTrans.DOLocalRotate(Vector3.zero, 0.2f);
        over = true;
    }

    protected override void CollisionAction(Collision2D other)
    {

    }

    public override void SetExtraData(ref List<float> extraList)
    {
        Transform tr = GetComponent<Transform>();
        tr = tr.Find("Model");
        // Expects at least three values, in x, y, z order, as written by GetExtraData.
        tr.rotation = Quaternion.Euler(extraList[0], extraList[1], extraList[2]);
    }

    public override void GetExtraData(ref List<float> list)
    {
        Transform tr = GetComponent<Transform>();
        tr = tr.Find("Model");
        list.Add(tr.rotation.eulerAngles.x);
        list.Add(tr.rotation.eulerAngles.y);
        list.Add(tr.rotation.eulerAngles.z);
    }

    public override void GetExtraDataInGame(ref List<float> list)
    {
        GetExtraData(ref list);
    }

    public override void SetExtraDataInGame(ref List<float> list)
    {
        SetExtraData(ref list);
    }
}
