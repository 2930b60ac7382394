/*
 * On living enemy contact, moves the shared poop particle system to the contact point, emits 10
 * particles and calls Freeze(1), dealing no damage.
 */
using UnityEngine;

public class Weapon_Poop : WeaponBase
{
    protected override void CollisionAction(Collision2D col)
    {
        if (!col.gameObject.tag.Equals("Enemy"))
            return;

        EnemyBase enemy = col.transform.GetComponent<EnemyBase>();
        if (enemy == null || enemy.IsDie)
            return;

        ParticleSystem ps = GameManager.Instance.poopParticle;
        ps.transform.position = col.contacts[0].point;
        ps.Emit(10);

        enemy.Freeze(1);
    }
}
