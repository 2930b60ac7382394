/*
 * Fire re-arms the punch. The first living enemy touched afterwards takes damage × (3 + grade),
 * with a particle turned opposite the contact normal and a camera shake. Later contacts do nothing
 * until the next Fire.
 */
using UnityEngine;

public class Weapon_OnePunch : WeaponBase
{
    private bool isPunched;

    public override void Fire(float strength, Vector3 normalVec, Vector3 controlVec)
    {
        isPunched = false;
    }

    protected override void CollisionAction(Collision2D col)
    {
        if (isPunched || !col.gameObject.tag.Equals("Enemy"))
            return;

        EnemyBase enemy = col.transform.GetComponent<EnemyBase>();
        if (enemy == null || enemy.IsDie)
            return;

        isPunched = true;

        GameObject obj;
        GameManager.Instance.OnePunchParticle(col.contacts[0].point, out obj);
        obj.transform.up = -col.contacts[0].normal;
        GameManager.Instance.CameraShakePosition(0.3f, 0.3f);

        enemy.Hit(damage * (3 + myData.grade));
    }
}
