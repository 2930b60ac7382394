/*
 * Shows the cooldown of one rewarded-ad type on its button. While CoolTimeManager reports time
 * left for myReward, a countdown text replaces the ad icon and the Button component is disabled.
 * LateUpdate refreshes the text each frame until it reads "00:00".
 */
using UnityEngine;
using UnityEngine.UI;

public class AdsButtonCheck : MonoBehaviour
{
    public ERewardType myReward;

    [SerializeField]
    private Text timeText;

    [SerializeField]
    private GameObject adsIconObj;

    [SerializeField]
    private Button myButton;

    bool isHaveCoolTime;

    private void OnEnable()
    {
        Check();
    }

    void LateUpdate()
    {
        if (!isHaveCoolTime) return;
        string str = CoolTimeManager.GetLeftCoolTime(myReward.ToString());
        timeText.text = str;

        // "00:00" is the only value treated as finished; the button is then re-enabled and the
        // per-frame polling stops.
        if (str == "00:00")
        {
            timeText.gameObject.SetActive(false);
            adsIconObj.SetActive(true);
            isHaveCoolTime = false;
            myButton.enabled = true;
        }
    }

    /// <summary>
    /// ads 상태 체크
    /// </summary>
    public void Check()
    {
        string str = CoolTimeManager.GetLeftCoolTime(myReward.ToString());

        if (str != "00:00")
        {
            isHaveCoolTime = true;
            timeText.gameObject.SetActive(true);
            timeText.text = str;
            myButton.enabled = false;
            adsIconObj.SetActive(false);
        }
        else
        {
            myButton.enabled = true;
            isHaveCoolTime = false;
            timeText.gameObject.SetActive(false);
            adsIconObj.SetActive(true);
        }
    }
}
