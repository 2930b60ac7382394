/*
 * One entry in the character-change list. It shows its character through a CharacterInfo on the
 * same object and toggles an equipped marker. If its character is the saved selected skin, the
 * marker shows and the button does nothing; otherwise a click equips it through SelectCharacter,
 * which closes the list and refreshes the slots, and the data is then saved.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeCharSlot : MonoBehaviour
{
    [HideInInspector]
    public ChangeCharacterListManager myManager;
    [SerializeField]
    private Transform pivotTrans;
    [SerializeField]
    private GameObject equippedObj;

    Button myButton;
    CharacterInfo characterInfo;

    public MyInventoryCharacter myData { get; private set; }

    private void Awake()
    {
        characterInfo = GetComponent<CharacterInfo>();
        myButton = GetComponent<Button>();
    }

    private void OnEnable()
    {
    }

    public void SetCharacterInfo(MyInventoryCharacter data)
    {
        myData = data;
        RefreshMySlot();
    }

    public void RefreshMySlot()
    {
        // Runs before the null check, so an empty slot still gets its texts blanked.
        characterInfo.SetCharacterInfo(myData);

        if (myData == null)
        {
            Debug.Log("여기서 리턴인가 " + myData);
            equippedObj.SetActive(false);
            return;
        }

        bool findThisSlot = false; ;

        if (myData.baseData.id == PlayerInfo.Instance.myData.mySelectSkin)
        {
            findThisSlot = true;
        }

        if (findThisSlot == false)
        {
            equippedObj.SetActive(false);
            // Listeners are cleared before adding, so repeated refreshes never stack EquipThisSlot
            // calls.
            myButton.onClick.RemoveAllListeners();
            myButton.onClick.AddListener(EquipThisSlot);
        }
        else
        {
            equippedObj.SetActive(true);
            myButton.onClick.RemoveAllListeners();
        }
    }

    private void EquipThisSlot()
    {
        // Only a selectedCharacterNum of 0 changes the skin; any other number still closes the
        // list, refreshes and saves.
        int equipNum = SelectCharacter.Instance.selectedCharacterNum;

        switch (equipNum)
        {
            case 0:
                {
                    PlayerInfo.Instance.myData.mySelectSkin = myData.baseData.id;
                    break;
                }

            default:
                break;
        }

        SelectCharacter.Instance.CharacterChangeListClose();
        SelectCharacter.Instance.RefreshSlots();
        PlayerInfo.Instance.SaveData();
    }
}
