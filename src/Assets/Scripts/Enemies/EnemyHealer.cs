/*
 * Heals other enemies on every second AttackMotion, and schedules AttackOver one second after
 * every call.
 */
using UnityEngine;

public class EnemyHealer : EnemyBase
{
    /// <summary>
    /// coolDown counts calls, so with coolDownCount 2 the heal happens on calls 2, 4, 6 and so on.
    /// </summary>
    int coolDown = 0;
    int coolDownCount = 2;
    protected override void Awake()
    {
        base.Awake();
    }

    protected override void AttackMotion()
    {
        coolDown++;
        if(coolDown >= coolDownCount)
        {
            coolDown = 0;
            var enemies = EnemySpawnManager.Instance.GetRandomEnemies(3);
            foreach(var v in enemies)
            {
                ObjectPoolManager.TryGetNextObject("EnemyHealParticle", v.transform.position, Quaternion.identity);

                // Heals 20% of each target's max HP, cut down to an int: myHpMax 47 gives 9.4,
                // which becomes 9.
                v.Heal((int)(v.myHpMax * 0.2f));
            }
        }

        // AttackOver follows 1 s later on every call, whether or not a heal happened.
        Invoke("AttackOver", 1);
    }
}
