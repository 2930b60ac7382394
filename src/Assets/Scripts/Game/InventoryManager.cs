/*
 * Keeps the player's owned characters and weapons in one serializable record, saved as JSON
 * through ObscuredPrefs under the INVENTORY key, with dictionaries keyed by id for lookup. The
 * first instance persists across scenes and loads on Awake. LoadData either merges a save with the
 * current catalogs of CharacterDataManager and WeaponDataManager or builds a fresh inventory, then
 * writes the result back. List entries and dictionary values are the same objects, so edits made
 * through the getters reach the next SaveData.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using UnityEngine;

public class InventoryManager : MonoBehaviour
{
    static InventoryManager sInstance = null;
    /// <summary>
    /// Creates a holder object on first access. AddComponent runs Awake immediately while sInstance
    /// is still null, so that Awake claims the singleton and loads the data.
    /// </summary>
    public static InventoryManager Instance {
        get {
            if (sInstance == null) {
                sInstance = new GameObject("@InventoryManager").AddComponent<InventoryManager>();
            }
            return sInstance;
        }
    }

    public MyInventoryData myData;
    public Dictionary<ECharacter, MyInventoryCharacter> myCharacterDataDic = new Dictionary<ECharacter, MyInventoryCharacter>();
    public Dictionary<EWeapon, MyInventoryWeapon> myWeaponDataDic = new Dictionary<EWeapon, MyInventoryWeapon>();

    /// <summary>
    /// A copy that wakes after the singleton exists destroys itself, so only the first instance
    /// ever loads data.
    /// </summary>
    private void Awake() {
        if (sInstance == null) {
            sInstance = this;
            DontDestroyOnLoad(gameObject);
            LoadData();
        } else {
            Destroy(gameObject);
        }
    }
    /// <summary>
    /// Does nothing but log when myData is null, so nothing is written before LoadData has run.
    /// </summary>
    public void SaveData() {
        if(myData == null) {
            Debug.Log("myData is Null");
            return;
        }
        string data = JsonUtility.ToJson(myData);
        ObscuredPrefs.SetString("INVENTORY", data);
        ObscuredPrefs.Save();
    }

    /// <summary>
    /// Needs CharacterDataManager and WeaponDataManager to be ready, because both catalogs are read
    /// here.
    /// </summary>
    public void LoadData() {
        string savedData = ObscuredPrefs.GetString("INVENTORY");
        if (!string.IsNullOrEmpty(savedData)) {
            myData = JsonUtility.FromJson<MyInventoryData>(savedData);

            for (int i = 0; i < myData.myCharacterDataList.Count; i++) {
                // The saved baseData is replaced with what the catalog returns for the stored id,
                // so static data follows the catalog rather than the save.
                myData.myCharacterDataList[i].baseData = CharacterDataManager.Instance.GetCharacterData(myData.myCharacterDataList[i].baseData.id);
                // For a repeated id, the first entry stays in the dictionary; later ones are only
                // logged but remain in the list.
                if (!myCharacterDataDic.ContainsKey(myData.myCharacterDataList[i].baseData.id)) {
                    myCharacterDataDic.Add(myData.myCharacterDataList[i].baseData.id, myData.myCharacterDataList[i]);
                } else {
                    Debug.Log(myData.myCharacterDataList[i].baseData.id + ", " + i);
                }
            }
            //여기부터 캐릭터
            for (int i = 0; i < CharacterDataManager.Instance.characterDataList.Count; i++) {
                // Catalog characters missing from the save are added as unowned entries, so older
                // saves gain newly added characters.
                if (!myCharacterDataDic.ContainsKey(CharacterDataManager.Instance.characterDataList[i].id)) {
                    MyInventoryCharacter newCharacter = new MyInventoryCharacter();
                    newCharacter.baseData = CharacterDataManager.Instance.characterDataList[i];
                    myData.myCharacterDataList.Add(newCharacter);
                    myCharacterDataDic.Add(newCharacter.baseData.id, newCharacter);
                    Debug.Log(i +  " 번째 없어서 추가: " +  CharacterDataManager.Instance.characterDataList[i].id.ToString());
                }
            }

            for (int i = 0; i < myData.myWeaponDataList.Count; i++) {
                myData.myWeaponDataList[i].baseData = WeaponDataManager.Instance.GetWeaponData(myData.myWeaponDataList[i].baseData.id);
                if (!myWeaponDataDic.ContainsKey(myData.myWeaponDataList[i].baseData.id)) {
                    myWeaponDataDic.Add(myData.myWeaponDataList[i].baseData.id, myData.myWeaponDataList[i]);
                } else {
                    Debug.Log(myData.myWeaponDataList[i].baseData.id + ", " + i);
                }
            }
            for (int i = 0; i < WeaponDataManager.Instance.weaponDataList.Count; i++) {
                if (!myWeaponDataDic.ContainsKey(WeaponDataManager.Instance.weaponDataList[i].id)) {
                    MyInventoryWeapon newWeapon = new MyInventoryWeapon();
                    newWeapon.baseData = WeaponDataManager.Instance.weaponDataList[i];
                    myData.myWeaponDataList.Add(newWeapon);
                    myWeaponDataDic.Add(newWeapon.baseData.id, newWeapon);
                    Debug.Log(i + " 번째 없어서 추가: " + WeaponDataManager.Instance.weaponDataList[i].id.ToString());
                }
            }

            
            // Writes the merged result back so the additions persist.
            SaveData();
        } else {
            myData = new MyInventoryData();
            myData.myCharacterDataList = new List<MyInventoryCharacter>();
            myData.myWeaponDataList = new List<MyInventoryWeapon>();
            // A fresh inventory gets one entry for each of ECharacter values 0–15, with only value
            // 0 owned.
            for (int i = 0; i < 16; i++) {
                MyInventoryCharacter data = new MyInventoryCharacter();
                if(i == 0) {
                    data.IsHave = true;
                }
                data.baseData = CharacterDataManager.Instance.GetCharacterData((ECharacter)i);
                
                myData.myCharacterDataList.Add(data);
                myCharacterDataDic.Add((ECharacter)i, data);
            }
            // Weapons cover every EWeapon value from 1 up to END, all unowned at level 1.
            for (int i = 1; i < (int)EWeapon.END; i++) {
                MyInventoryWeapon data = new MyInventoryWeapon();
                data.baseData = WeaponDataManager.Instance.GetWeaponData((EWeapon)i);
                myData.myWeaponDataList.Add(data);
                myWeaponDataDic.Add((EWeapon)i, data);
            }


            SaveData();
        }
    }

    /// <summary>
    /// Returns null for an id with no entry; callers such as GameLogic use the result directly.
    /// </summary>
    public MyInventoryCharacter GetInventoryCharacterData(ECharacter id) {
        if (myCharacterDataDic.ContainsKey(id)) {
            return myCharacterDataDic[id];
        }
        return null;
    }

    public MyInventoryWeapon GetInventoryWeaponData(EWeapon id) {
        if (myWeaponDataDic.ContainsKey(id)) {
            return myWeaponDataDic[id];
        }
        return null;
    }
}


[System.Serializable]
public class MyInventoryData 
{
    public List<MyInventoryCharacter> myCharacterDataList;
    public List<MyInventoryWeapon> myWeaponDataList;
}

[System.Serializable]
public class MyInventoryCharacter 
{
    public CharacterData baseData;               //캐릭터 정적 데이터
    public int adsWatchedCount;             //광고 포인트
    public ObscuredBool IsHave = false;                 //가지고 있는지(구매했는지)
    public EWeapon equippedWeapon;              //장착 중인 무기
    public EAccessory equippedAccessory;        //장착 중인 액세서리


    /// <summary>
    /// Always 80, whatever the character.
    /// </summary>
    public ObscuredInt MyShootPower {
        get {
            return 80;
        }
    }
}
[System.Serializable]
public class MyInventoryWeapon {
    public WeaponData baseData;               //무기 정적 데이터
    public int adsWatchedCount;             //광고 포인트
    public ObscuredInt level = 1;
    public ObscuredBool IsHave = false;                 //가지고 있는지(구매했는지)
    public int grade;

    /// <summary>
    /// Level 1–15 adds 1 per level, 16–60 adds 2 and above 60 adds 3. For example, level 20 gives
    /// (5 × 2) + 15 = 25, level 60 gives 105 and level 61 gives 108. NONE and END always give 0.
    /// </summary>
    public int RoyalPercent {
        get {

            int percentNum = 0;

            if(level <= 15) {
                percentNum = level;
            } else if (level <= 60) {
                percentNum = (level - 15) * 2 + 15;
            } else if(level > 60) {
                percentNum +=( (level - 60) * 3 + (60 - 15) * 2 + 15); //60이 넘어갔을 때;
            }
            if (baseData.id == EWeapon.NONE || baseData.id == EWeapon.END) {
                return 0;
            }

            return percentNum;
        }
    }

    /// <summary>
    /// startATK plus level × increaseATK; for example, 10 + 3 × 2 = 16.
    /// </summary>
    public int ATK {
        get {
           int atkNum = baseData.startATK;
            atkNum += (int)level * baseData.increaseATK;
            return atkNum;
        }
    }

    /// <summary>
    /// Grade 0 compounds upgradeStartPrice by 13% for each level above 1, truncated: 1000 at level
    /// 3 becomes 1130, then 1276.9, giving 1276. Other grades compound 20000 by 7% for each level
    /// above 16, so level 16 or lower costs 20000.
    /// </summary>
    public int upgradePrice {
        get {
            int upgradeNum = 0;
            if (grade == 0) {
                int nowNum = level - 1;
                float increaseValue = 0.13f;
                float startGold = baseData.upgradeStartPrice;
                for (int i = 0; i < nowNum; i++) {
                    startGold += startGold * increaseValue;
                }
                upgradeNum = (int)startGold;
            } else {
                int nowNum = level - 16;
                float increaseValue = 0.07f;
                float startGold = 20000;
                for (int i = 0; i < nowNum; i++) {
                    startGold += startGold * increaseValue;
                }
                upgradeNum = (int)startGold;
            }
            
            return upgradeNum;
        }
    }
}
