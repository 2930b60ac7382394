/*
 * Fades a CanvasGroup's alpha back and forth between originalAlpha and targetAlpha for as long as
 * the coroutine runs. Each half-cycle blends over blinkIntervalTime, then the direction flips and
 * the alpha holds for blinkStopTime, in scaled or unscaled time. blinkTotalTime and visibleOn are
 * fields, so re-enabling resumes the cycle where it stopped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BlinkAlphaCanvas : MonoBehaviour
{
    CanvasGroup canvasGroup;

    public float blinkIntervalTime = 0.7f;
    public float blinkStopTime = 0.2f;

    public bool isUnScaledTime = true;

    [Range(0, 1)]
    public float originalAlpha = 1;

    [Range(0, 1)]
    public float targetAlpha = 0;

    // 블링크 시간
    float blinkTotalTime;
    /// <summary>
    /// False means the current half-cycle fades from targetAlpha toward originalAlpha; with the
    /// defaults, the first half-cycle rises from 0 to 1.
    /// </summary>
    bool visibleOn = false;

    void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        if(canvasGroup == null)
            canvasGroup = GetComponentInChildren<CanvasGroup>();
    }

    void OnEnable()
    {
        StartCoroutine("BlinkCoroutine");
    }

    IEnumerator BlinkCoroutine()
    {
        float newAlpha = canvasGroup.alpha;
        object wait = null;

        if(isUnScaledTime)
            wait = new WaitForSecondsRealtime(blinkStopTime);
        else
            wait = new WaitForSeconds(blinkStopTime);
            
        while(true)
        {
            if(isUnScaledTime)
                blinkTotalTime += Time.unscaledDeltaTime;
            else
                blinkTotalTime += Time.deltaTime;

            // With the defaults 0.7, 1 and 0, at 0.35 s the ratio is 0.5 and the alpha is 0.5.
            float ratio = Mathf.Clamp01(blinkTotalTime / blinkIntervalTime);
            float toAlpha;
            float fromAlpha;
            if(visibleOn == false)
            {
                toAlpha = originalAlpha;
                fromAlpha = targetAlpha;
            }
            else
            {
                toAlpha = targetAlpha;
                fromAlpha = originalAlpha;
            }

            newAlpha = Mathf.Lerp(fromAlpha, toAlpha, ratio);

            if(canvasGroup != null)
                canvasGroup.alpha = newAlpha;

            // The held pause is followed by the null yield below, so a stop lasts blinkStopTime
            // plus one frame.
            if(blinkTotalTime >= blinkIntervalTime)
            {
                blinkTotalTime = 0;
                visibleOn = !visibleOn;

                // 한번의 블링크가 완료되면, visibleOn의 부울 값 교체, 멈추는 시간 인스턴스

                    yield return wait;

            }

            yield return null;
        }
    }

    /// <summary>
    /// Only puts the alpha back to originalAlpha; the blink coroutine keeps running.
    /// </summary>
    public void Reset()
    {
        if(canvasGroup != null)
            canvasGroup.alpha = originalAlpha;
    }
}
