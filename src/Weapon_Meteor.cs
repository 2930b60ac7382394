/*
 * Fire sets GameLogic.enemyTurnDelay and starts a meteor fall. After 0.5 s, each of up to 3 + 2 ×
 * grade random enemies gets, 0.2 s apart, a pooled explosion carrying the ball's damage, a sound
 * and a camera shake. The flag is cleared only after the last wait, so grade 1 holds it for about
 * 1.5 s.
 */
using UnityEngine;
using System.Collections;

public class Weapon_Meteor : WeaponBase
{
    public override void Fire(float strength, Vector3 normalVec, Vector3 controlVec)
    {
        GameLogic.Instance.enemyTurnDelay = true;
        StartCoroutine(MeteorFall());
    }

    private IEnumerator MeteorFall()
    {
        yield return new WaitForSeconds(0.5f);

        WaitForSeconds wait = new WaitForSeconds(0.2f);
        int damage = this.damage;
        foreach (EnemyBase enemy in EnemySpawnManager.Instance.GetRandomEnemies(3 + 2 * myData.grade))
        {
            GameObject obj;
            if (enemy != null && ObjectPoolManager.TryGetNextObject("Explosion", enemy.transform.position, Quaternion.identity, out obj))
            {
                // The scale resets because pooled explosions may still carry the grade scaling set
                // by Weapon_Explosion.
                obj.transform.localScale = Vector3.one;
                obj.GetComponent<PlayerAttack>().damage = damage;
                AudioManager.Instance.PlaySFX("explosion_large_rnd_01");
                GameManager.Instance.CameraShakePosition(0.2f, 0.2f);
            }
            yield return wait;
        }

        GameLogic.Instance.enemyTurnDelay = false;
    }
}
