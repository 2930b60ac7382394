/*
 * Holds the weapon catalog set in the inspector and serves lookups by EWeapon. The first instance
 * persists across scenes and indexes the list by the id's integer value in Awake, keeping the
 * first entry for a repeated id; later instances destroy themselves. GetWeaponData returns null
 * for an id not in the list.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class WeaponDataManager : MonoBehaviour
{
    public static WeaponDataManager Instance;

    public List<WeaponData> weaponDataList;

    Dictionary<int, WeaponData> weaponDataDic = new Dictionary<int, WeaponData>();

    private void Awake() {
        if (Instance != null) {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
        Instance = this;

        for (int i = 0; i < weaponDataList.Count; i++) {
            if (!weaponDataDic.ContainsKey((int)weaponDataList[i].id)) {
                weaponDataDic.Add((int)weaponDataList[i].id, weaponDataList[i]);
            }
        }
    }

    public WeaponData GetWeaponData(EWeapon weapon) {
        int key = (int)weapon;
        if (weaponDataDic.ContainsKey(key)) {
            return weaponDataDic[key];
        }
        return null;
    }
    
}

[System.Serializable]
public class WeaponData 
{
    public string name;
    public EWeapon id;
    public EGetType weaponGetType;
    public int price;
    public Sprite[] icon;
    public Sprite[] gameSprite;
    public EWeaponPosition position;
    public string content;
    public List<AbilityStat> weaponStats;
    public int startATK;
    public int increaseATK;
    public int upgradeStartPrice = 1000;
    public bool isBlockBallAttack;
    /// <summary>
    /// GameLogic compares useCost with current mana; the inspector limits it to 1–5.
    /// </summary>
    [Range(1, 5)]
    public int useCost = 1;
}
