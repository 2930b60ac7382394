/*
 * Destroys its object duration seconds after each enable, counting either scaled or unscaled time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AutoDestroy : MonoBehaviour
{
    public bool isUnscaleTime;
    public float duration = 0.6f;
    void OnEnable()
    {
        if(isUnscaleTime)
            StartCoroutine("Timer");
        else
            Invoke("Die", duration);
    }

    /// <summary>
    /// Invoke follows scaled time, so the unscaled case sums Time.unscaledDeltaTime here instead;
    /// this works even while timeScale is 0.
    /// </summary>
    IEnumerator Timer()
    {
        float totalTime = 0;
        while (true)
        {
            totalTime += Time.unscaledDeltaTime;
            if (totalTime >= duration)
                break;
            yield return null;
        }

        Destroy(this.gameObject);
    }

    void Die()
    {
        Destroy(gameObject);
    }
}
