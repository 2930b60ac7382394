/*
 * Runs the boss-clear panel. SetData writes the boss name and the coin and ruby rewards, triggers
 * both pickup effects and credits the rewards to the player. OnEnable fades the panel in after one
 * second and then fades in each child group one after another.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class BossClear : MonoBehaviour
{
    [SerializeField]
    private Text bossnameText;
    [SerializeField]
    private Text rewardCoinText;
    [SerializeField]
    private Text rewardRubyText;
    [SerializeField]
    private CanvasGroup canvasGroup;
    [SerializeField]
    private CanvasGroup[] canvasGroups;

    public void SetData(BossStageData data)
    {
        bossnameText.text = data.name;
        rewardCoinText.text = string.Format("+{0}", data.goldReward.ToString("N0"));
        rewardRubyText.text = string.Format("+{0}", data.rubyReward.ToString("N0"));

        GetDirection.Instance.SpawnRuby(2f);
        GetDirection.Instance.SpawnGold(2f);

        PlayerInfo.Instance.AddCoin(data.goldReward, true, 3f, 0.9f);
        PlayerInfo.Instance.AddRuby(data.rubyReward, true, 3f, 0.9f);
    }

    void OnEnable()
    {
        canvasGroup.alpha = 0;
        canvasGroup.DOFade(1, 0.7f).SetDelay(1.0f);

        for (int i = 0; i < canvasGroups.Length; ++i)
        {
            canvasGroups[i].alpha = 0;
            // The start times are staggered: group 0 starts at 2.0 s, group 1 at 2.15 s and group
            // 2 at 2.3 s, and each fades in over 0.2 s.
            canvasGroups[i].DOFade(1, 0.2f).SetDelay(i * 0.15f + 2.0f);
        }
    }

}
