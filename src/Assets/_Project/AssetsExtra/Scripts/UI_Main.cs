/*
 * Drives the main screen's stage picker and the character-select overlay. selectStage stays
 * between 1 and bestStage + 1. StageUp and StageDown step it by one and then start
 * StageChangeContinue, which keeps changing it until TouchStop is called or a bound is reached.
 * After every change BtnCheck hides whichever arrow would leave that range. OpenCharacter and
 * CloseCharacter fade the overlay and block touches on UIMainManager while it animates.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UI_Main : MonoBehaviour
{
    [SerializeField]
    private CanvasGroup characterSelectCanvas;

    // 애니메이션 설정을 코드로
    [SerializeField]
    private RectTransform[] characterRectTransforms;

    [SerializeField]
    private Text stageText;

    [SerializeField]
    private GameObject prevBtnObj;

    [SerializeField]
    private GameObject nextBtnObj;

    // 스테이지 변수
    private int selectStage;


    // Use this for initialization
    void Start()
    {
        // Starts from the stage last stored on PlayerInfo and keeps the character overlay hidden
        // until OpenCharacter is called.
        selectStage = PlayerInfo.Instance.stageSelect;
        stageText.text = selectStage.ToString();

        BtnCheck();

        characterSelectCanvas.gameObject.SetActive(false);
    }

    void SelectStageSave()
    {
        PlayerInfo.Instance.stageSelect = selectStage;
        PlayerInfo.Instance.myData.lastSelectStageNum = selectStage;
        PlayerInfo.Instance.SaveData();
    }


    public void StageDown()
    {
        selectStage--;
        if (selectStage <= 1)
        {
            selectStage = 1;
            prevBtnObj.SetActive(false);
        }

        stageText.text = selectStage.ToString();

        BtnCheck();

        prevCoroutine = StartCoroutine(StageChangeContinue(false));
    }

    public void StageUp()
    {
        Debug.Log("mybest: " + PlayerInfo.Instance.myData.bestStage);
        // The highest selectable stage is one past the best stage; e.g. with bestStage 7 the
        // selection stops at 8.
        if (selectStage >= PlayerInfo.Instance.myData.bestStage + 1)
        {
            return;
        }

        selectStage++;

        stageText.text = selectStage.ToString();

        BtnCheck();

        prevCoroutine = StartCoroutine(StageChangeContinue(true));
    }

    Coroutine prevCoroutine;

    public void TouchStop()
    {
        if (prevCoroutine != null)
        {
            StopCoroutine(prevCoroutine);
        }
    }

    IEnumerator StageChangeContinue(bool isUp)
    {
        // Waits 0.3 s of frame time before repeating, so a short tap changes the stage only once.
        float total = 0f;
        float delay = 0.3f;
        while (true)
        {
            total += Time.deltaTime;
            if (total >= delay)
            {
                break;
            }
            yield return null;
        }

        total = 0;
        int changeValuePerSec = 10;
        int changeCount = 0;
        int startStage = selectStage;
        int prevStage = startStage;

        // This loop has no exit of its own; it ends when TouchStop stops the coroutine, which
        // BtnCheck does once either bound is reached.
        while (true)
        {
            // total is a signed stage offset that grows at 10 stages per second, and the shown
            // stage moves each time its integer part changes. After 10 such changes the rate
            // becomes 100 per second. E.g. going up from stage 5, 0.1 s gives 6 and about 1 s
            // gives 15 before the speed-up.
            total += Time.deltaTime * (isUp ? changeValuePerSec : -changeValuePerSec);
            if (prevStage != startStage + (int)total)
            {
                // Overshooting the upper bound writes bestStage + 1 straight to
                // PlayerInfo.stageSelect.
                if (startStage + (int)total >= PlayerInfo.Instance.myData.bestStage + 1)
                {
                    PlayerInfo.Instance.stageSelect = PlayerInfo.Instance.myData.bestStage + 1;
                }

                changeCount++;
                if (changeCount == 10)
                {
                    changeValuePerSec *= 10;
                }

                // The displayed value is clamped to 1..bestStage + 1, while the line after this
                // block keeps the unclamped offset so the comparison above still follows total.
                prevStage = Mathf.Min(PlayerInfo.Instance.myData.bestStage + 1, startStage + (int)total);

                prevStage = Mathf.Max(1, prevStage);

                selectStage = prevStage;
                stageText.text = selectStage.ToString();
                BtnCheck();
            }
            prevStage = startStage + (int)total;
            yield return null;
        }
    }

    void BtnCheck()
    {
        if (selectStage >= PlayerInfo.Instance.myData.bestStage + 1)
        {
            nextBtnObj.SetActive(false);
            prevBtnObj.SetActive(true);
            TouchStop();
        }
        else
        {
            nextBtnObj.SetActive(true);
        }

        if (selectStage <= 1)
        {
            prevBtnObj.SetActive(false);
            TouchStop();
        }
        else
        {
            prevBtnObj.SetActive(true);
        }
    }

    public void OpenCharacter()
    {
        UIMainManager.Instance.TouchBlockOn();

        characterSelectCanvas.gameObject.SetActive(true);
        characterSelectCanvas.alpha = 0;
        characterSelectCanvas.DOFade(1, 0.3f);

        float startY = 60f;
        float term = 0f;

        // Each element is shifted 60 units down and tweened back up relative to that, each
        // starting 0.1 s after the previous one.
        foreach (var item in characterRectTransforms)
        {
            item.anchoredPosition = item.anchoredPosition + new Vector2(0, -startY);
            item.DOAnchorPosY(startY, 0.3f).SetRelative(true).SetDelay(term);

            term += 0.1f;
        }

        // Touches are unblocked after 0.6 s through Invoke by method name on UIMainManager.
        UIMainManager.Instance.Invoke("TouchBlockOff", 0.6f);
    }

    public void CloseCharacter()
    {
        UIMainManager.Instance.TouchBlockOn();
        characterSelectCanvas.DOFade(0, 0.3f).OnComplete(
            () => characterSelectCanvas.gameObject.SetActive(false)
        );
        UIMainManager.Instance.Invoke("TouchBlockOff", 0.3f);
    }
}
