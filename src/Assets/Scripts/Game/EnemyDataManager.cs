/*
 * Holds enemy and boss data for the whole run and finds entries by enemy id. The first instance
 * survives scene loads and, in Awake, builds one dictionary from enemyDataList and one from
 * bossList; later copies destroy themselves. Lookups return null for ids not in the lists.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyDataManager : MonoBehaviour
{
    public static EnemyDataManager Instance;

    public List<EnemyData> enemyDataList;
    public List<BossStageData> bossList;

    Dictionary<int, EnemyData> enemyDataDic = new Dictionary<int, EnemyData>();
    Dictionary<int, BossStageData> bossDataDic = new Dictionary<int, BossStageData>();

    private void Awake() {
        if (Instance != null) {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
        Instance = this;

        for (int i = 0; i < enemyDataList.Count; i++) {
            // The first entry per id wins, as in CharacterDataManager.
            if (!enemyDataDic.ContainsKey((int)enemyDataList[i].enemyId)) {
                enemyDataDic.Add((int)enemyDataList[i].enemyId, enemyDataList[i]);
            }
        }

        for (int i = 0; i < bossList.Count; i++) {
            if (!bossDataDic.ContainsKey((int)bossList[i].enemyId)) {
                // Boss entries are keyed by their enemy id, not by their position in bossList.
                bossDataDic.Add((int)bossList[i].enemyId, bossList[i]);
            }
        }
    }

    public EnemyData GetEnemyData(EEnemy enemy) {
        int key = (int)enemy;
        if (enemyDataDic.ContainsKey(key)) {
            return enemyDataDic[key];
        }
        return null;
    }

    public BossStageData GetBossStageData(EEnemy enemy) {
        int key = (int)enemy;
        if (bossDataDic.ContainsKey(key)) {
            return bossDataDic[key];
        }
        return null;
    }
}

[System.Serializable]
public class EnemyData
{
    /// <summary>
    /// Key for GetEnemyData; EnemySpawnManager instantiates the matching enemyPrefabSrc for it.
    /// </summary>
    public EEnemy enemyId;
    public Sprite icon;
    public GameObject enemyPrefabSrc;
    public float hpRatio = 1f;
    public float giveMoneyRatio = 1f;
}

[System.Serializable]
public class BossStageData
{
    public string name;
    public EEnemy enemyId;
    public int coolTimeSecond;
    public int goldReward;
    public int rubyReward;
}
