/*
 * One button in the boss-stage list. SetBossSlot fills it from an EnemyData and its BossStageData,
 * and a per-boss cooldown kept by CoolTimeManager under the enemy id string decides whether it can
 * be entered. While a cooldown runs, the button is disabled and LateUpdate writes the remaining
 * time each frame until it reads "00:00"; then it shows the translated enter label and enables the
 * button again. Enter stores the boss choice in PlayerInfo, saves, starts the game and starts this
 * boss's cooldown.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossStageSlot : MonoBehaviour
{
    [SerializeField]
    private Image bossIcon;
    [SerializeField]
    private Text bossNameText;
    [SerializeField]
    private Text leftTimeText;
    [SerializeField]
    private Text goldRewardText;
    [SerializeField]
    private Text rubyRewardText;
    [SerializeField]
    private Text rewardText;
    [SerializeField]
    private Button myButton;
    
    /// <summary>
    /// 1-based position set by BossStageSlotManager; Enter saves it as the selected stage.
    /// </summary>
    public int index;
    /// <summary>
    /// True while a cooldown is counting down; it is the only thing that makes LateUpdate do any
    /// work.
    /// </summary>
    private bool isHaveCoolTime;

    public EnemyData myEnemyData { get; private set; }
    public BossStageData myStageData { get; private set; }

    private void Awake()
    {
        bossNameText.font = LanguageManager.instance.getLanguageFont();
        leftTimeText.font = LanguageManager.instance.getLanguageFont();
        goldRewardText.font = LanguageManager.instance.getLanguageFont();
        rubyRewardText.font = LanguageManager.instance.getLanguageFont();
        rewardText.font = LanguageManager.instance.getLanguageFont();
    }

    private void OnEnable()
    {
        // Instantiate runs OnEnable before SetBossSlot on a new slot, so this returns until the
        // data has been set.
        if (myEnemyData == null)
            return;

        if (CoolTimeManager.GetLeftCoolTime(myEnemyData.enemyId.ToString()) != "00:00")
        {
            isHaveCoolTime = true;
            myButton.enabled = false;
        }
        else
        {
            leftTimeText.text = LanguageManager.instance.translate("enter");
            myButton.enabled = true;
        }
    }

    public void Enter()
    {
        PlayerInfo.Instance.myData.selectedStageMode = StageMode.Boss;

        PlayerInfo.Instance.stageSelect = index;
        PlayerInfo.Instance.myData.lastSelectStageNum = index;
        PlayerInfo.Instance.myData.selectedBoss = myEnemyData.enemyId;
        PlayerInfo.Instance.SaveData();

        UIMainManager.Instance.GameStart();
        AudioManager.Instance.PlaySFX("Click_Electronic_14");

        // The cooldown starts at entry and uses the same id string the checks read, so the slot is
        // locked for coolTimeSecond seconds from now.
        CoolTimeManager.AddCooltimeSecondFromNow(myStageData.enemyId.ToString(), myStageData.coolTimeSecond);
    }

    public void SetBossSlot(EnemyData enemyData)
    {
        myEnemyData = enemyData;
        myStageData = EnemyDataManager.Instance.GetBossStageData(enemyData.enemyId);

        bossIcon.sprite = myEnemyData.icon;
        bossNameText.text = myStageData.name;

        if (CoolTimeManager.GetLeftCoolTime(myEnemyData.enemyId.ToString()) != "00:00")
        {
            isHaveCoolTime = true;
            myButton.enabled = false;
        }
        else
        {
            leftTimeText.text = LanguageManager.instance.translate("enter");
        }

        // N0 adds group separators and drops decimals; for example, 12500 becomes 12,500 in an
        // English culture.
        goldRewardText.text = myStageData.goldReward.ToString("N0");
        rubyRewardText.text = myStageData.rubyReward.ToString("N0");
    }

    private void LateUpdate()
    {
        if (!isHaveCoolTime)
            return;

        string time = CoolTimeManager.GetLeftCoolTime(myEnemyData.enemyId.ToString());
        leftTimeText.text = time;

        // Once the remaining time reaches "00:00", it swaps in the enter label, enables the button
        // and stops polling.
        if(time == "00:00")
        {
            leftTimeText.text = LanguageManager.instance.translate("enter");
            myButton.enabled = true;

            isHaveCoolTime = false;
        }
    }
}
