using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameOver : MonoBehaviour
{
    [SerializeField]
    private Text stageText;
    [SerializeField]
    private Text gotCoinText;
    [SerializeField]
    private CanvasGroup canvasGroup;
    [SerializeField]
    private CanvasGroup[] canvasGroups;
    [SerializeField]
    private GameObject getCoinObj;
    [SerializeField]
    private GameObject gotCoinObj;

    [SerializeField]
    private Image bossIcon;

    private int getCoin;

    void OnEnable()
    {
        
        canvasGroup.alpha = 0;
        canvasGroup.DOFade(1, 0.7f).SetDelay(1.0f).OnComplete(() => {
            ADManager.Instance.ShowInterstitialAd();
        });

        for (int i = 0; i < canvasGroups.Length; ++i)
        {
            canvasGroups[i].alpha = 0;
            canvasGroups[i].DOFade(1, 0.2f).SetDelay(i * 0.15f + 2.0f);
        }
    }

    public void ShowAds()
    {
        if (PlayerInfo.Instance.myData.isRemoveADS)
        {
            ShowAdsSuccess();
        }
        else
        {
#if UNITY_ANDROID || UNITY_IOS
            ADManager.Instance.ShowRewardedVideo(ShowAdsSuccess);
#endif
        }
    }

    private void ShowAdsSuccess()
    {
        getCoinObj.SetActive(false);
        gotCoinObj.SetActive(true);
        GetDirection.Instance.SpawnGold(0);
        PlayerInfo.Instance.AddCoin(getCoin, true, 0.9f, 0.6f);
#if UNITY_ANDROID || UNITY_IOS
        if (!PlayerInfo.Instance.myData.isRemoveADS && GoogleAnalyticsV3.instance)
            GoogleAnalyticsV3.instance.LogEvent("광고", "인게임", "x2", 1);

#endif

    }

    public void SetGameOver(int nowStage, int gold)
    {
        if (PlayerInfo.Instance.myData.selectedStageMode == StageMode.Boss)
        {
            var bossData = EnemyDataManager.Instance.GetBossStageData(PlayerInfo.Instance.myData.selectedBoss);
            stageText.text = bossData.name;
            getCoinObj.gameObject.SetActive(false);
            gotCoinObj.gameObject.SetActive(false);
            gotCoinText.gameObject.SetActive(false);
            bossIcon.gameObject.SetActive(true);
            var enemyData = EnemyDataManager.Instance.GetEnemyData(bossData.enemyId);
            bossIcon.sprite = enemyData.icon;
        }
        else
        {
            bossIcon.gameObject.SetActive(false);
            getCoinObj.SetActive(true);
            gotCoinObj.SetActive(false);
            gotCoinText.gameObject.SetActive(true);
            stageText.text = string.Format("关卡 : {0}", nowStage);
            getCoin = gold;
            gotCoinText.text = string.Format("+{0}", gold);

        }
    }
}
