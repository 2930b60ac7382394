/*
 * Tints a SpriteRenderer back and forth between originalColor and targetColor while enabled,
 * holding for blinkStopTime after each blinkIntervalTime blend, in scaled or unscaled time. The
 * blink phase is kept in fields across disable and enable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BlinkColorSprite : MonoBehaviour
{
    SpriteRenderer mySprite;

    public float blinkIntervalTime = 0.2f;
    public float blinkStopTime = 0.05f;

    public Color originalColor = Color.white;
    public Color targetColor = Color.red;

    public bool isUnScaledTime = true;

    // 블링크 시간
    float blinkTotalTime;
    bool visibleOn = false;

    void Awake()
    {
        mySprite = GetComponent<SpriteRenderer>();
        if(mySprite == null)
            mySprite = GetComponentInChildren<SpriteRenderer>();
    }

    void OnEnable()
    {
        StartCoroutine("BlinkCoroutine");
    }

    void OnDisable()
    {
        // The stop by name matches the start by name, so disabling and re-enabling the component
        // leaves only one blink loop running.
        StopCoroutine("BlinkCoroutine");
    }

    IEnumerator BlinkCoroutine()
    {
        Color newColor = Color.white;
           
        // The cast to object lets the conditional choose either wait type; it is made once and
        // reused for each pause.
        object wait = isUnScaledTime ? (object)new WaitForSecondsRealtime(blinkStopTime) : new WaitForSeconds(blinkStopTime);

        if (mySprite != null)
            newColor = mySprite.color;

        while(true)
        {
            blinkTotalTime += isUnScaledTime ? Time.unscaledDeltaTime : Time.deltaTime;

            // With the defaults white and red, at 0.1 s the ratio is 0.5, and the first half-cycle
            // gives Color.Lerp(red, white, 0.5) = (1, 0.5, 0.5, 1).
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

            if(mySprite != null)
                mySprite.color = newColor;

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
}
