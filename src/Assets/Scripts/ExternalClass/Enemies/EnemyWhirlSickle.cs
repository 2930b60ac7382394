/*
 * Spins its whole body each turn with the weapon collider armed. The damage comes from a child
 * EnemyAttack that Start gives MyDamage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class EnemyWhirlSickle : EnemyBase
{
    #region Value
    [SerializeField]
    private Transform weaponPivotTrans;
    [SerializeField]
    private Collider2D weaponCollider;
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
        weaponCollider.enabled = true;
        // A relative 15 degree wind-up over 0.4 s, then two full turns plus the 15 degrees back
        // over 1.5 s with an overshooting ease. The net result is exactly two turns.
        transform.DORotate(new Vector3(0.0f, 0.0f, -15f), 0.4f).SetRelative(true).OnComplete(() =>
        {
            transform.DORotate(new Vector3(0.0f, 0.0f, 360f * 2f + 15f), 1.5f).SetEase(Ease.OutBack).SetRelative(true);
        });

        // The collider stays live for 1.4 s and the turn ends then, while the spin tweens run for
        // 1.9 s in total.
        yield return new WaitForSeconds(1.4f);

        weaponCollider.enabled = false;

        ActionOver();
    }
    /// <summary>
    /// Body contact has no effect for this enemy.
    /// </summary>
    protected override void CollisionAction(Collision2D other)
    {

    }
    #endregion
}
