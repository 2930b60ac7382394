/*
 * A numbered stage button. SetNum stores the stage number and SetActive locks or unlocks it. Enter
 * saves the stage as the normal-mode selection and starts the game; if the tutorial is on step 1,
 * it also hides that step.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageSlot : MonoBehaviour
{
    [SerializeField]
    private GameObject lockObj;
    [SerializeField]
    private Text numText;
    [SerializeField]
    private Button myButton;
    public int index;

    public void SetNum(int num)
    {
        index = num;
        numText.text = num.ToString();
    }
    public void SetActive(bool active)
    {
        // Disabling the Button component instead of the object keeps the slot visible but
        // unclickable, with the lock object shown.
        myButton.enabled = active;
        lockObj.SetActive(!active);
    }
    public void Enter()
    {
        PlayerInfo.Instance.myData.selectedStageMode = StageMode.Normal;

        PlayerInfo.Instance.myData.lastSelectStageNum = index;
        PlayerInfo.Instance.stageSelect = index;
        PlayerInfo.Instance.SaveData();

        UIMainManager.Instance.GameStart();
        AudioManager.Instance.PlaySFX("Click_Electronic_14");

        // TutorialManager may not exist in this scene, so it is null-checked before its step is
        // read.
        if (PlayerInfo.Instance.myData.isTutorialPlaying && TutorialManager.Instance != null && TutorialManager.Instance.num == 1)
        {
            TutorialManager.Instance.NowTutorialOff();
        }
    }

}
