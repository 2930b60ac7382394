/*
 * Blinks a UI Text's color between originalColor and targetColor, blending over blinkIntervalTime
 * and then pausing for blinkStopTime, in scaled or unscaled time. An Outline on the same object
 * follows the text's alpha and keeps its own RGB. Stop ends the blinking and restores the original
 * color. The phase fields are kept, so the next enable resumes mid-cycle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BlinkColorText : MonoBehaviour
{
    Text myText;

    public float blinkIntervalTime = 0.7f;
    public float blinkStopTime = 0.2f;

    public bool isUnScaledTime = true;

    public Color originalColor = Color.white;
    public Color targetColor = Color.white;

    // 블링크 시간
    float blinkTotalTime;
    Outline outline;
    bool visibleOn = false;

    void Awake()
    {
        myText = GetComponent<Text>();
        if(myText == null)
            myText = GetComponentInChildren<Text>();
        
        // Only an Outline on this object is used, never one on a child.
        outline = GetComponent<Outline>();
    }

    void OnEnable()
    {
        StartCoroutine("BlinkCoroutine");
    }

    IEnumerator BlinkCoroutine()
    {
        Color newColor = Color.white;

        object wait = null;
        

        if (myText != null)
            newColor = myText.color;

        while (true)
        {

            if(isUnScaledTime)
                blinkTotalTime += Time.unscaledDeltaTime;
            else
                blinkTotalTime += Time.deltaTime;

            float ratio = Mathf.Clamp01(blinkTotalTime / blinkIntervalTime);
            Color toColor;
            Color fromColor;
            if(visibleOn == false)
            {
                toColor = originalColor;
                fromColor = targetColor;
            }
            else
            {
                toColor = targetColor;
                fromColor = originalColor;
            }

            newColor = Color.Lerp(fromColor, toColor, ratio);

            if(myText != null)
                myText.color = newColor;
            // Only alpha is copied, so the outline keeps its color; for example, a text alpha of
            // 0.3 sets the outline alpha to 0.3.
            if(outline)
            {
                Color outC = outline.effectColor;
                outC.a = newColor.a;
                outline.effectColor = outC;
            }

            // A new wait object is made for each pause, so a changed blinkStopTime applies from
            // the next pause onward.
            if (blinkTotalTime >= blinkIntervalTime)
            {
                blinkTotalTime = 0;
                visibleOn = !visibleOn;

                // 한번의 블링크가 완료되면, visibleOn의 부울 값 교체, 멈추는 시간 인스턴스

                if (isUnScaledTime)
                    yield return new WaitForSecondsRealtime(blinkStopTime);
                else
                    yield return new WaitForSeconds(blinkStopTime);

            }

            yield return null;
        }
    }

    /// <summary>
    /// Restores originalColor and sets the outline's alpha to match it, without stopping the
    /// coroutine.
    /// </summary>
    public void Reset()
    {
        if (myText != null)
            myText.color = originalColor;

        if(outline)
        {
            Color outC = outline.effectColor;
            outC.a = myText.color.a;
            outline.effectColor = outC;
        }
    }

    /// <summary>
    /// StopAllCoroutines ends every coroutine on this component, then Reset restores the colors.
    /// </summary>
    public void Stop()
    {
        StopAllCoroutines();
        Reset();
    }
}
