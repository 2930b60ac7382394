/*
 * Each turn shows a charge face and shakes the head. After 0.9 s it arms the weapon collider and
 * spins the weapon pivot two full turns, then disarms the collider 0.7 s later and ends the turn.
 * Start sets the damage on the child EnemyAttack.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
public class EnemyWhirlwind : EnemyBase
{
    #region Value
    [SerializeField]
    private Transform weaponPivotTrans;
    [SerializeField]
    private Transform headTrans;
    [SerializeField]
    private SpriteRenderer headRenderer;
    [SerializeField]
    private Sprite idleFace;
    [SerializeField]
    private Sprite chargeFace;
    [SerializeField]
    private Collider2D weaponCollider;

    private float moveSpeed = 2;
    #endregion

    #region Public Method
    protected override void Start()
    {
        base.Start();
        weaponCollider.enabled = false;
        EnemyAttack attack = GetComponentInChildren<EnemyAttack>();
        attack.damage = MyDamage;
    }
    public override void Action()
    {
        StartCoroutine(Whirllllll());
    }
    #endregion
    #region Private Method
    private IEnumerator Whirllllll()
    {
        headRenderer.sprite = chargeFace;
        // Shakes for 0.5 s with strength 0.15 and vibrato 60. Afterwards the head is reset to its
        // local origin, so repeated shakes do not drift.
        headTrans.DOShakePosition(0.5f,0.15f,60,360f,false,false).OnComplete(()=>
        {
            headTrans.localPosition = Vector3.zero;
        });
        yield return new WaitForSeconds(0.9f);

        weaponCollider.enabled = true;
        headRenderer.sprite = idleFace;
        // FastBeyond360 keeps the full 720 degrees instead of reducing the target to no rotation
        // at all.
        weaponPivotTrans.DORotate(new Vector3(0.0f, 0.0f, 360f * 2f), 0.75f, RotateMode.FastBeyond360);

        // The collider goes off 0.7 s after the spin starts, just before the 0.75 s tween
        // finishes.
        yield return new WaitForSeconds(0.7f);

        weaponCollider.enabled = false;

        ActionOver();
    }
    protected override void CollisionAction(Collision2D other)
    {

    }
    #endregion
}
