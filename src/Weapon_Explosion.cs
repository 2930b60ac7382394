/*
 * On enemy contact takes a pooled Explosion at the first contact point and scales it by 1 + 0.4 ×
 * grade (1.8 at grade 2). It gives its PlayerAttack the ball's damage and plays a sound.
 */
using UnityEngine;

public class Weapon_Explosion : WeaponBase
{
    protected override void CollisionAction(Collision2D col)
    {
        if (!col.gameObject.tag.Equals("Enemy"))
            return;

        GameObject obj;
        if (ObjectPoolManager.TryGetNextObject("Explosion", col.contacts[0].point, Quaternion.identity, out obj))
        {
            obj.transform.localScale = Vector3.one * (1f + 0.4f * myData.grade);
            PlayerAttack attack = obj.GetComponent<PlayerAttack>();
            attack.damage = damage;
            AudioManager.Instance.PlaySFX("explosion_large_rnd_01");
        }
    }
}
