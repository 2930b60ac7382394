/*
 * These are serializable stage records: an enemy's type, spawn position and extra floats, and a
 * map object's type and position.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

[Serializable]
public class StageEnemySpawnData
{
    public EEnemy    enemyId      = new EEnemy();
    public Vector3   spawnPosition = new Vector3();
    public List<float> extraData = new List<float>();
}
[Serializable]
public class StageMapObjectSpawnData
{
    public EMapObject mapObjectId = new EMapObject();
    public Vector3 spawnPosition = new Vector3();
}
