/*
 * Each time the object is enabled, this drains the outline's radial fill from full to empty over
 * five seconds, after a 0.7 second pause, and then deactivates the object.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class AdsTime : MonoBehaviour
{
    [SerializeField]
    private Image outLineImage;

    void OnEnable()
    {
        outLineImage.fillAmount = 1;
        StartCoroutine(TimeCorou());
    }

    private IEnumerator TimeCorou()
    {
        float totalTime = 0;
        float duration = 5f;
        yield return new WaitForSeconds(0.7f);
        while (true)
        {
            totalTime += Time.deltaTime;
            // Clamp01 holds the fill at zero once the elapsed time passes five seconds. For
            // example, 2.5 seconds elapsed gives a ratio of 0.5 and a fill of 0.5.
            float ratio = Mathf.Clamp01(totalTime / duration);
            outLineImage.fillAmount = 1 - ratio;
            if (ratio >= 1)
                break;

            yield return null;
        }
        gameObject.SetActive(false);
    }


}
