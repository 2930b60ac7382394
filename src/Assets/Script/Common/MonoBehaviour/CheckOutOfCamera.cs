/*
 * Deactivates its object once its screen position lies more than 200 pixels beyond any edge of the
 * main camera's view. It checks every checkIntervalTime seconds of scaled time, starting one
 * interval after each enable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CheckOutOfCamera : MonoBehaviour
{
    public float checkIntervalTime = 1;

    void OnEnable()
    {
        StartCoroutine(CheckDownCamera());
    }

    IEnumerator CheckDownCamera()
    {
        // The wait is built once per enable, so a changed checkIntervalTime takes effect only
        // after the next enable.
        WaitForSeconds wait = new WaitForSeconds(checkIntervalTime);

        yield return wait;
        Camera camera = Camera.main;

        Transform trans = transform;
        while (true)
        {
            Vector2 screenPos = camera.WorldToScreenPoint(trans.position);

            // Each edge allows a 200-pixel margin: with pixelHeight 1080, a screen y of 1300 gives
            // 1100 > 1080 and hides the object, which also ends this coroutine.
            if(screenPos.y + 200 < 0)
            {
                gameObject.SetActive(false);
            }
            else if(screenPos.y - 200 > camera.pixelHeight)
            {
                gameObject.SetActive(false);
            }
            else if (screenPos.x + 200 < 0)
            {
                gameObject.SetActive(false);
            }
            else if (screenPos.x - 200 > camera.pixelWidth)
            {
                gameObject.SetActive(false);
            }

            yield return wait;
        }
    }
}
