/*
 * Keeps the normal and boss stage lists for the whole run and returns a stage by number. When the
 * number is not listed, it makes one up from an existing layout.
 */
using System.Collections.Generic;
using UnityEngine;

public class StageDataManager : MonoBehaviour
{
    public static StageDataManager Instance;

    public List<StageData> stageDataList;
    public List<StageData> bossStageDataList;

    private void Awake() {
        if (Instance != null) {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
        Instance = this;
    }

    public StageData GetStageData(int stageNum) {
        return FindStage(stageDataList, stageNum);
    }

    public StageData GetBossStageData(int bossIndex) {
        return FindStage(bossStageDataList, bossIndex);
    }

    StageData FindStage(List<StageData> list, int num) {
        if (list == null || list.Count == 0) {
            return null;
        }

        for (int i = 0; i < list.Count; i++) {
            if (list[i].id == num) {
                return list[i];
            }
        }

        // Unlisted numbers cycle through the layouts. With 3 entries, stage 5 takes list[1] ((5 -
        // 1) % 3) and keeps id 5, so EnemySpawnManager sets LEVEL to 5; numbers below 1 take
        // list[0].
        StageData layout = list[(Mathf.Max(num, 1) - 1) % list.Count];
        StageData data = new StageData();
        data.id = num;
        // The spawn lists are shared with the layout entry, not copied.
        data.enemySpawnDataList = layout.enemySpawnDataList;
        data.mapObjectSpawnDataList = layout.mapObjectSpawnDataList;
        return data;
    }
}

[System.Serializable]
public class StageData
{
    public int id;
    public List<StageEnemySpawnData> enemySpawnDataList = new List<StageEnemySpawnData>();
    public List<StageMapObjectSpawnData> mapObjectSpawnDataList = new List<StageMapObjectSpawnData>();
}
