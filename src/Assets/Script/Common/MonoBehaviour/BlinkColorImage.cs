/*
 * Blends a UI Image's color back and forth between originalColor and targetColor while enabled.
 * Each half-cycle lerps over blinkIntervalTime, then the direction flips and the color holds for
 * blinkStopTime, in scaled or unscaled time. The Image is taken from this object or, failing that,
 * a child.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BlinkColorImage : MonoBehaviour
{
    Image myImage;

    public float blinkIntervalTime = 0.7f;
    public float blinkStopTime = 0.2f;

    public Color originalColor = Color.white;
    /// <summary>
    /// With both colors left white, the blink shows no change until one of them is set in the
    /// Inspector.
    /// </summary>
    public Color targetColor = Color.white;

    public bool isUnScaledTime = true;

    // 블링크 시간
    float blinkTotalTime;
    bool visibleOn = false;

    void Awake()
    {
        myImage = GetComponent<Image>();
        if(myImage == null)
            myImage = GetComponentInChildren<Image>();
    }

    void OnEnable()
    {
        StartCoroutine("BlinkCoroutine");
    }

    void OnDisable()
    {
        // Disabling only the component does not end its coroutines, so without this stop a
        // re-enable would run two blink loops at once.
        StopCoroutine("BlinkCoroutine");
    }

    IEnumerator BlinkCoroutine()
    {
        Color newColor = Color.white;
           
        object wait = null;

        // One wait object is built per run and reused for every pause.
        if(isUnScaledTime)
            wait = new WaitForSecondsRealtime(blinkStopTime);
        else
            wait = new WaitForSeconds(blinkStopTime);

        if(myImage != null)
            newColor = myImage.color;

        while(true)
        {
            if(isUnScaledTime)
                blinkTotalTime += Time.unscaledDeltaTime;
            else
                blinkTotalTime += Time.deltaTime;

            float ratio = Mathf.Clamp01(blinkTotalTime / blinkIntervalTime);
            Color toColor;
            Color fromColor;
            // After a fresh start, the first half-cycle goes from targetColor to originalColor.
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

            if(myImage != null)
                myImage.color = newColor;


            if(blinkTotalTime >= blinkIntervalTime)
            {
                blinkTotalTime = 0;
                visibleOn = !visibleOn;

                // 한번의 블링크가 완료되면, visibleOn의 부울 값 교체, 멈추는 시간 인스턴스

                if(isUnScaledTime)
                    yield return wait as WaitForSecondsRealtime;
                else
                    yield return wait as WaitForSeconds;

            }

            yield return null;
        }
    }
}
