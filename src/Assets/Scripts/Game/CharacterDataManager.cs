/*
 * Keeps the character list for the whole run and looks characters up by id. The first instance
 * survives scene loads and indexes characterDataList in Awake; any later copy destroys itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterDataManager : MonoBehaviour
{
    public static CharacterDataManager Instance;

    public List<CharacterData> characterDataList;

    Dictionary<int, CharacterData> characterDataDic = new Dictionary<int, CharacterData>();

    private void Awake() {
        if (Instance != null) {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
        Instance = this;

        for (int i = 0; i < characterDataList.Count; i++) {
            // A repeated id keeps its first entry; later entries with that id cannot be reached
            // through GetCharacterData.
            if (!characterDataDic.ContainsKey((int)characterDataList[i].id)) {
                characterDataDic.Add((int)characterDataList[i].id, characterDataList[i]);
            }
        }
    }

    public CharacterData GetCharacterData(ECharacter character) {
        int key = (int)character;
        if (characterDataDic.ContainsKey(key)) {
            return characterDataDic[key];
        }
        // Unknown ids, or ids looked up before Awake has built the dictionary, give null.
        return null;
    }
}

[System.Serializable]
public class CharacterData
{
    public string name;
    public ECharacter id;
    public EGetType skinGetType;
    public int price;
    public Sprite icon;
    public Color color = Color.white;
    public GameObject playerSrc;
    public List<AbilityStat> abilityStats;
}
