using System.Collections.Generic;
using UnityEngine;

public class EnemySpawnManager : MonoBehaviour
{
    public static EnemySpawnManager Instance;

    public float interval = 0.8f;

    public int LEVEL { get; private set; }

    public StageData SelectedStageData { get; private set; }

    List<EnemyBase> enemiesList = new List<EnemyBase>();
    List<MapObject> mapObjectList = new List<MapObject>();

    public List<EnemyBase> EnemiesList {
        get { return enemiesList; }
    }

    public int AliveEnemiesCount {
        get { return enemiesList.Count; }
    }

    private void Awake() {
        Instance = this;
        LEVEL = 1;
    }

    public void StartSpawn(StageData stageData) {
        SetStage(stageData);
    }

    public void RespawnEnemies() {
        if (PlayerInfo.Instance.myData.selectedStageMode == StageMode.Boss) {
            SetStage(StageDataManager.Instance.GetBossStageData(PlayerInfo.Instance.stageSelect));
        } else {
            SetStage(StageDataManager.Instance.GetStageData(PlayerInfo.Instance.stageSelect));
        }
    }

    void SetStage(StageData stageData) {
        SelectedStageData = stageData;
        if (stageData != null) {
            LEVEL = Mathf.Max(1, stageData.id);
        }
    }

    public void EnemyAllAction() {
        List<EnemyBase> enemies = new List<EnemyBase>(enemiesList);
        foreach (EnemyBase enemy in enemies) {
            if (enemy == null || enemy.IsDie) {
                continue;
            }
            if (enemy.CheckReserveDamage()) {
                continue;
            }
            if (!enemy.CheckEnemyCanAction()) {
                continue;
            }
            enemy.Action();
        }
    }

    public void EnemyAllFreezeOverCheck() {
        List<EnemyBase> enemies = new List<EnemyBase>(enemiesList);
        foreach (EnemyBase enemy in enemies) {
            if (enemy) {
                enemy.CheckFreezeOver();
            }
        }
    }

    public void AliveEnemiesSave() {
        enemiesList.RemoveAll(e => e == null);
        PlayerInfo.Instance.SaveEnemyCount(enemiesList.Count);
        for (int i = 0; i < enemiesList.Count; i++) {
            PlayerInfo.Instance.SaveEnemyRespawnData(i, enemiesList[i]);
        }
    }

    public void AliveMapObjectSave() {
        mapObjectList.RemoveAll(m => m == null);
        PlayerInfo.Instance.SaveMapObjectCount(mapObjectList.Count);
        for (int i = 0; i < mapObjectList.Count; i++) {
            PlayerInfo.Instance.SaveMapObject(i, mapObjectList[i].myId, mapObjectList[i].transform.position);
        }
    }

    public void AddEnemiesList(EnemyBase enemy) {
        EnemyData data = EnemyDataManager.Instance.GetEnemyData(enemy.myType);
        if (data != null) {
            enemy.baseData = data;
        }
        enemiesList.Add(enemy);
        UIGameManager.Instance.SetLeftCount(enemiesList.Count);
    }

    public void RemoveEnemy(EnemyBase enemy) {
        if (!enemiesList.Remove(enemy)) {
            return;
        }
        UIGameManager.Instance.SetLeftCount(enemiesList.Count);

        if (enemiesList.Count == 0 && !GameLogic.Instance.isGameClear) {
            UIGameManager.Instance.GameClear();
        }
    }

    public List<EnemyBase> GetRandomEnemies(int count) {
        List<EnemyBase> pool = new List<EnemyBase>();
        foreach (EnemyBase enemy in enemiesList) {
            if (enemy && !enemy.IsDie) {
                pool.Add(enemy);
            }
        }

        List<EnemyBase> result = new List<EnemyBase>();
        while (result.Count < count && pool.Count > 0) {
            int index = Random.Range(0, pool.Count);
            result.Add(pool[index]);
            pool.RemoveAt(index);
        }
        return result;
    }
}

public class EnemyRespawnData
{
    public Vector3 pos;
    public EEnemy enemyType;
    public int nowHp;
    public int maxHp;
    public List<float> extraData;
}

public class MapObjectSaveData
{
    public EMapObject id;
    public Vector3 pos;
}
