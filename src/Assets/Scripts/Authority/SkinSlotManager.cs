/*
 * Builds the skin list. At Awake it sorts each character in CharacterDataManager by how its skin
 * is obtained (ads, gold or ruby), creates one SkinSlot per character under the matching parent,
 * and keeps all the slots so that AllCheck can refresh them together. Each time the object is
 * enabled, the shared CharacterInfo panel shows the currently selected skin, and Select shows any
 * other character in that panel.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class SkinSlotManager : MonoBehaviour
{
    /// <summary>
    /// Assigned on every Awake with no duplicate check, so it points at the most recently woken
    /// instance.
    /// </summary>
    public static SkinSlotManager Instance;

    [SerializeField]
    private GameObject slotSrc;
    [SerializeField]
    private Transform adsTrans;
    [SerializeField]
    private Transform goldTrans;
    [SerializeField]
    private Transform rubyTrans;
    [SerializeField]
    private CharacterInfo charInfo;

    List<ECharacter> adsList = new List<ECharacter>();
    List<ECharacter> goldList = new List<ECharacter>();
    List<ECharacter> rubyList = new List<ECharacter>();

    List<SkinSlot> skinSlotList = new List<SkinSlot>();

    private void Awake()
    {
        Instance = this;

        List<CharacterData> dataList = CharacterDataManager.Instance.characterDataList;

        for (int i = 0; i < dataList.Count; i++)
        {
            // A get type other than these three puts the character in no list, so it gets no slot.
            switch (dataList[i].skinGetType)
            {
                case EGetType.ADS:
                    adsList.Add(dataList[i].id);
                    break;

                case EGetType.GOLD:
                    goldList.Add(dataList[i].id);
                    break;

                case EGetType.RUBY:
                    rubyList.Add(dataList[i].id);
                    break;
            }
        }
        Generate(adsList, adsTrans);
        Generate(goldList, goldTrans);
        Generate(rubyList, rubyTrans);
    }

    private void OnEnable()
    {
        Select(InventoryManager.Instance.GetInventoryCharacterData(PlayerInfo.Instance.myData.mySelectSkin));
    }

    public void Select(MyInventoryCharacter charData)
    {
        charInfo.SetCharacterInfo(charData);
    }
    /// <summary>
    /// Within each group, slots appear in the order of CharacterDataManager's list.
    /// </summary>
    void Generate(List<ECharacter> charList, Transform trans)
    {
        for (int i = 0; i < charList.Count; i++)
        {
            GameObject src = Instantiate(slotSrc, trans);
            SkinSlot skinslot = src.GetComponent<SkinSlot>();
            skinslot.SetSkinData(InventoryManager.Instance.GetInventoryCharacterData(charList[i]));
            skinSlotList.Add(skinslot);
        }
    }

    /// <summary>
    /// Refreshes every slot created in Awake.
    /// </summary>
    public void AllCheck()
    {
        foreach(SkinSlot slot in skinSlotList)
        {
            slot.Refresh();
        }
    }
}
