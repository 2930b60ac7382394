/*
 * Deals damage once per activation to each EnemyBase its trigger touches, looking on the collider,
 * then its children, then its parents. OnEnable clears the hit list, so a reused object can hit
 * the same enemies again.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerAttack : MonoBehaviour
{
    public int damage = 1;

    private List<EnemyBase> hitEnemies = new List<EnemyBase>();

    void OnEnable()
    {
        hitEnemies.Clear();
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        EnemyBase _enemy = col.GetComponent<EnemyBase>();

        if (_enemy == null)
        {
            _enemy = col.GetComponentInChildren<EnemyBase>();

            if (_enemy == null)
            {
                _enemy = col.GetComponentInParent<EnemyBase>();
            }
        }

        if (_enemy != null && !_enemy.IsDie && !hitEnemies.Contains(_enemy))
        {
            hitEnemies.Add(_enemy);
            _enemy.Hit(damage);
        }
    }
}
