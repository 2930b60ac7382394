/*
 * Spends its first turn only waiting. On each later turn it spawns the enemy type named by
 * spawnAfterDie just above itself, registers that enemy with the spawn and position managers, and
 * gives it this tombstone's max HP. firstTurn is saved in the in-game data, so a restored
 * tombstone still gets its idle first turn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class EnemyTombstone : EnemyBase
{
    #region Value
    [SerializeField]
    private EEnemy spawnAfterDie;

    private float moveSpeed = 2;
    private bool firstTurn = true;
    #endregion
    #region Public Method
    public override void Action()
    {
        StartCoroutine(SpawnEnemy());
    }
    #endregion
    #region Private Method

    private IEnumerator SpawnEnemy()
    {
        if (firstTurn)
        {
            firstTurn = false;
            yield return new WaitForSeconds(0.8f);
            ActionOver();
            yield break;
        }
        EnemyData data = EnemyDataManager.Instance.GetEnemyData(spawnAfterDie);
        GameObject obj = GameObject.Instantiate(data.enemyPrefabSrc, transform.position + new Vector3(0, 0.35f, 0), Quaternion.identity);
        EnemyBase enemy = obj.GetComponent<EnemyBase>();
        EnemySpawnManager.Instance.AddEnemiesList(enemy);
        EnemiesPositionHelper.Instance.AddNewEnemy(enemy);
        // The spawned enemy's HP comes from the tombstone's own maximum, not from the prefab.
        enemy.SetHp(myHpMax);
        yield return new WaitForSeconds(0.1f);


        ActionOver();
    }
    public override void SetExtraData(ref List<float> extraList)
    {
    }

    public override void GetExtraData(ref List<float> list)
    {
    }

    public override void GetExtraDataInGame(ref List<float> list)
    {
        // 1 means the idle turn is still pending. SetExtraDataInGame reads index 0 back, so it
        // needs a non-empty list.
        if (firstTurn)
        {
            list.Add(1);
        }
        else
        {
            list.Add(0);
        }
    }

    public override void SetExtraDataInGame(ref List<float> list)
    {
        if (list[0] == 1)
        {
            firstTurn = true;
        }
        else
        {
            firstTurn = false;
        }
    }
    #endregion
}
