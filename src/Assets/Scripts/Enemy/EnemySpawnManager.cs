/*
 * Spawns a stage's enemies and map objects, tracks the living ones, runs their turn and saves
 * them. StartSpawn builds a stage from StageData and saves the result to PlayerInfo, while
 * RespawnEnemies rebuilds it from those saved records instead. Every spawned enemy goes through
 * Spawn and AddEnemiesList into enemiesList. RemoveEnemy takes it out and calls GameClear when the
 * list empties. Instance is set in Awake, so other scripts reach it only after this object wakes.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemySpawnManager : MonoBehaviour
{
    public static EnemySpawnManager Instance;

    public float interval = 0.8f;

    /// <summary>
    /// Stage HP multiplier: StartSpawn gives every enemy LEVEL * baseHp, so stage 3 with 30 gives
    /// 90.
    /// </summary>
    [SerializeField]
    private int baseHp = 30;

    /// <summary>
    /// The current stage id, at least 1; it stays 1 until SetStage receives a stage.
    /// </summary>
    public int LEVEL { get; private set; }

    public StageData SelectedStageData { get; private set; }

    List<EnemyBase> enemiesList = new List<EnemyBase>();
    List<MapObject> mapObjectList = new List<MapObject>();
    // the enemies handed their action this turn and still there: each of them reports the end of its action once
    List<EnemyBase> actingList = new List<EnemyBase>();

    public List<EnemyBase> EnemiesList {
        get { return enemiesList; }
    }

    /// <summary>
    /// Counts actingList, not enemiesList. It is zero before the first EnemyAllAction, then equals
    /// the enemies alive at the start of the turn minus those removed since.
    /// </summary>
    public int AliveEnemiesCount {
        get { return actingList.Count; }
    }

    private void Awake() {
        Instance = this;
        LEVEL = 1;
    }

    public void StartSpawn(StageData stageData) {
        SetStage(stageData);
        foreach (StageEnemySpawnData data in stageData.enemySpawnDataList) {
            // Enemies spawned here get fresh HP from the stage level, unlike RespawnEnemies, which
            // restores saved HP.
            EnemyBase enemy = Spawn(data.enemyId, data.spawnPosition);
            enemy.SetHp(LEVEL * baseHp);
            enemy.SetExtraData(ref data.extraData);
        }
        foreach (StageMapObjectSpawnData data in stageData.mapObjectSpawnDataList) {
            SpawnMapObject(data.mapObjectId, data.spawnPosition);
        }
        // Saving right after spawning gives PlayerInfo a full record, so RespawnEnemies can
        // rebuild this starting state.
        AliveEnemiesSave();
        AliveMapObjectSave();
    }

    public void RespawnEnemies() {
        // Boss mode reads the boss stage list; both lists are searched by stageSelect, and a null
        // result leaves LEVEL as it was.
        if (PlayerInfo.Instance.myData.selectedStageMode == StageMode.Boss) {
            SetStage(StageDataManager.Instance.GetBossStageData(PlayerInfo.Instance.stageSelect));
        } else {
            SetStage(StageDataManager.Instance.GetStageData(PlayerInfo.Instance.stageSelect));
        }
        // Counts and records come from what AliveEnemiesSave and AliveMapObjectSave last wrote.
        int count = PlayerInfo.Instance.GetEnemyRespawnCount();
        for (int i = 0; i < count; i++) {
            EnemyRespawnData data = PlayerInfo.Instance.GetEnemyRespawnData(i);
            EnemyBase enemy = Spawn(data.enemyType, data.pos);
            enemy.SetBeforeHp(data.nowHp, data.maxHp);
            enemy.SetExtraDataInGame(ref data.extraData);
        }
        count = PlayerInfo.Instance.GetMapObjectCount();
        for (int i = 0; i < count; i++) {
            MapObjectSaveData data = PlayerInfo.Instance.GetMapObject(i);
            SpawnMapObject(data.id, data.pos);
        }
    }

    EnemyBase Spawn(EEnemy id, Vector3 pos) {
        GameObject obj = Instantiate(EnemyDataManager.Instance.GetEnemyData(id).enemyPrefabSrc, pos, Quaternion.identity);
        EnemyBase enemy = obj.GetComponent<EnemyBase>();
        // The id must have EnemyData whose prefab holds an EnemyBase. myType is set before
        // AddEnemiesList because that method looks up baseData by it.
        enemy.myType = id;
        AddEnemiesList(enemy);
        return enemy;
    }

    void SpawnMapObject(EMapObject id, Vector3 pos) {
        MapObjectData data = MapObjectDataManager.Instance.GetMapObjectData(id);
        // Ids without data or a prefab are skipped silently. The prefab is expected to carry a
        // MapObject, whose myId AliveMapObjectSave reads.
        if (data != null && data.mapObjSrc != null) {
            GameObject obj = Instantiate(data.mapObjSrc, pos, Quaternion.identity);
            mapObjectList.Add(obj.GetComponent<MapObject>());
        }
    }

    void SetStage(StageData stageData) {
        SelectedStageData = stageData;
        if (stageData != null) {
            // Stage ids below 1 give LEVEL 1: id 0 gives 1, and id 4 gives 4.
            LEVEL = Mathf.Max(1, stageData.id);
        }
    }

    public void EnemyAllAction() {
        // Works on a copy, so enemies removed from enemiesList while the turn runs do not disturb
        // this loop.
        List<EnemyBase> enemies = new List<EnemyBase>(enemiesList);
        // actingList takes every living enemy, including the ones skipped below for reserved
        // damage or for being unable to act.
        actingList = enemies.FindAll(e => e != null && !e.IsDie);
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
        // Copied for the same reason as in EnemyAllAction.
        List<EnemyBase> enemies = new List<EnemyBase>(enemiesList);
        foreach (EnemyBase enemy in enemies) {
            if (enemy) {
                enemy.CheckFreezeOver();
            }
        }
    }

    public void AliveEnemiesSave() {
        // Destroyed entries are dropped first, so the saved records run from 0 to Count - 1 with
        // no gaps.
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
            // Without EnemyData, the enemy keeps whatever baseData it already had.
            enemy.baseData = data;
        }
        enemiesList.Add(enemy);
        UIGameManager.Instance.SetLeftCount(enemiesList.Count);
    }

    public void RemoveEnemy(EnemyBase enemy) {
        // An enemy not in the list, or one removed twice, changes nothing. Because of this, only
        // one removal can be the one that empties the list.
        if (!enemiesList.Remove(enemy)) {
            return;
        }
        actingList.Remove(enemy);
        UIGameManager.Instance.SetLeftCount(enemiesList.Count);

        // Game clear fires when the list empties and isGameClear is still false.
        if (enemiesList.Count == 0 && !GameLogic.Instance.isGameClear) {
            UIGameManager.Instance.GameClear();
        }
    }

    /// <summary>
    /// Draws without repeats from the living enemies. Asking for 3 with 2 alive returns those 2 in
    /// random order, and a count of 0 or less returns an empty list.
    /// </summary>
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

/// <summary>
/// One saved enemy, as read back by RespawnEnemies: where it stood, its kind, its HP and its extra
/// data.
/// </summary>
public class EnemyRespawnData
{
    public Vector3 pos;
    public EEnemy enemyType;
    public int nowHp;
    public int maxHp;
    public List<float> extraData;
}

/// <summary>
/// One saved map object, as read back by RespawnEnemies: its kind and position.
/// </summary>
public class MapObjectSaveData
{
    public EMapObject id;
    public Vector3 pos;
}
