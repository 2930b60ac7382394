/*
 * Keeps one persistent instance that indexes every child EZObjectPool by its PoolName. Static
 * helpers look up pools by name and fetch objects from them. An unknown name yields false and a
 * null object, or no action.
 */
using UnityEngine;
using System.Collections.Generic;
using EZObjectPools;

public class ObjectPoolManager : MonoBehaviour {
    public Dictionary<string, EZObjectPool> objectPoolTable;
    private static ObjectPoolManager sInstance = null;

    public static ObjectPoolManager Instance {
        get {
            return sInstance;
        }
        // The setter does nothing; Instance changes only through sInstance in Awake.
        private set {
        }
    }

    public static bool ContainsKeyTable (string name) {
        // Needs Awake to have run, since it reads Instance.objectPoolTable.
        return Instance.objectPoolTable.ContainsKey (name);
    }

    public static bool TryGetNextObject (string name, Vector3 pos, Quaternion rot, out GameObject obj) {
        if (ContainsKeyTable (name) == true) {
            return Instance.objectPoolTable [name].TryGetNextObject (pos, rot, out obj);
        } else {
            obj = null;
            return false;
        }
    }

    /// <summary>
    /// This overload fetches an object but gives the caller neither the object nor the result.
    /// </summary>
    public static void TryGetNextObject (string name, Vector3 pos, Quaternion rot) {
        if (ContainsKeyTable (name) == true) {
            Instance.objectPoolTable [name].TryGetNextObject (pos, rot);
        }
    }

    private void Awake () {
        // The first instance survives scene loads; any later copy destroys its whole GameObject.
        if (sInstance == null) {
            sInstance = this;

            DontDestroyOnLoad (gameObject);
            objectPoolTable = new Dictionary<string, EZObjectPool> ();
            EZObjectPool[] pools = GetComponentsInChildren<EZObjectPool> ();
            for (int i = 0; i < pools.Length; i++) {
                // Dictionary.Add throws if two child pools share a PoolName.
                objectPoolTable.Add (pools [i].PoolName, pools [i]);
            }
        } else {
            Destroy (this.gameObject);
        }
    }

    public void AllDisable () {
        foreach (var pool in objectPoolTable) {
            // Calls AllInActive on every registered pool.
            pool.Value.AllInActive ();
        }
    }
}
