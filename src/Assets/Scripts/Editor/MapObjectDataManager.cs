/*
 * Keeps an inspector-filled list of map object definitions, each an id and a prefab, in a
 * singleton that persists across scenes, and looks them up by EMapObject id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MapObjectData
{
    public string name;
    public EMapObject id = new EMapObject();
    
    public GameObject mapObjSrc = null;
}

public class MapObjectDataManager : MonoBehaviour 
{
    public List<MapObjectData> mapObjDataList = null;
    private Dictionary<int, MapObjectData> mapObjDataDic = new Dictionary<int, MapObjectData>();
    public static MapObjectDataManager Instance;

    /// <summary>
    /// A second instance destroys its own GameObject. The dictionary keeps the first entry for each
    /// id, so later duplicates in the list are ignored.
    /// </summary>
    private void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);

        Instance = this;

        for(int n = 0; n < mapObjDataList.Count; n++)
        {
            if (!mapObjDataDic.ContainsKey((int)mapObjDataList[n].id))
            {
                mapObjDataDic.Add((int)mapObjDataList[n].id, mapObjDataList[n]);
            }
        }
    }

    public MapObjectData   GetMapObjectData(EMapObject mapObjId)
    {
        int key = (int)mapObjId;
        if(mapObjDataDic.ContainsKey(key))
        {
            return mapObjDataDic[key];
        }

        return null;
    }

    /// <summary>
    /// Scans the list directly, so it works even where Awake has not built the dictionary. Like the
    /// dictionary, it returns the first match.
    /// </summary>
    public MapObjectData    GetMapObjectDataOnlyStageDataManager(EMapObject mapObjId)
    {
        foreach (MapObjectData data in mapObjDataList)
        {
            if (data.id == mapObjId)
                return data;
        }

        return null;
    }
}
