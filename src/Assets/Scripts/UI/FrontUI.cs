/*
 * Covers scene changes with a fade for the whole run. It fades a CanvasGroup to opaque, loads the
 * scene, optionally moves a stage number, then fades back. isChanging is set for one whole change,
 * and every entry point returns early while it is set. Timing uses unscaled time, so fades run
 * while Time.timeScale is 0.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class FrontUI : MonoBehaviour
{
    public static FrontUI Instance;

    [SerializeField]
    private CanvasGroup fadeCanvasGroup;
    [SerializeField]
    private GameObject inAppLoadingObj;
    [SerializeField]
    private NextStageNumber nextStageNumberSrc;
    [SerializeField]
    private Transform nextStagePivot;
    [SerializeField]
    private float nextStageShowTime = 0.8f;

    private bool isChanging;

    private void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
        Instance = this;

        if (fadeCanvasGroup)
        {
            // Starts transparent; the fade object stays inactive until Fade needs it.
            fadeCanvasGroup.alpha = 0f;
            SetFadeActive(false);
        }
        InAppLoadingOff();
    }

    public void SceneChange(float fadeOutTime, int sceneIndex, float fadeInTime)
    {
        if (isChanging)
            return;

        StartCoroutine(SceneChangeCoroutine(fadeOutTime, () => SceneManager.LoadScene(sceneIndex), fadeInTime, null));
    }

    public void SceneChange(float fadeOutTime, string sceneName, float fadeInTime)
    {
        if (isChanging)
            return;

        StartCoroutine(SceneChangeCoroutine(fadeOutTime, () => SceneManager.LoadScene(sceneName), fadeInTime, null));
    }

    public void NextStageSceneChange(float fadeOutTime, string sceneName, float fadeInTime, string prevStageName, string nextStageName)
    {
        if (isChanging)
            return;

        NextStageNumber stageNumber = null;
        if (nextStageNumberSrc)
        {
            // When parented under this object, the number survives the scene load below along with
            // it.
            stageNumber = Instantiate(nextStageNumberSrc, nextStagePivot != null ? nextStagePivot : transform);
            stageNumber.Set(prevStageName, nextStageName);
        }

        StartCoroutine(SceneChangeCoroutine(fadeOutTime, () => SceneManager.LoadScene(sceneName), fadeInTime, stageNumber));
    }

    public void InAppLoadingOn()
    {
        if (inAppLoadingObj)
        {
            inAppLoadingObj.SetActive(true);
        }
    }

    public void InAppLoadingOff()
    {
        if (inAppLoadingObj)
        {
            inAppLoadingObj.SetActive(false);
        }
    }

    IEnumerator SceneChangeCoroutine(float fadeOutTime, Action loadScene, float fadeInTime, NextStageNumber stageNumber)
    {
        isChanging = true;

        yield return Fade(1f, fadeOutTime);

        loadScene();
        // SceneManager.LoadScene completes on the next frame, so waiting one frame lets the new
        // scene exist before the number moves and the fade lifts.
        yield return null;

        if (stageNumber)
        {
            stageNumber.Move();
            yield return new WaitForSecondsRealtime(nextStageShowTime);
            Destroy(stageNumber.gameObject);
        }

        yield return Fade(0f, fadeInTime);

        isChanging = false;
    }

    IEnumerator Fade(float targetAlpha, float duration)
    {
        if (fadeCanvasGroup == null)
        {
            // Without a fade group, the change still waits the same length of time.
            yield return new WaitForSecondsRealtime(duration);
            yield break;
        }

        SetFadeActive(true);

        float startAlpha = fadeCanvasGroup.alpha;
        float totalTime = 0f;
        while (totalTime < duration)
        {
            totalTime += Time.unscaledDeltaTime;
            // Lerp clamps its fraction. Fading from 0 to 1 over 0.5 s gives 0.5 after 0.25 s, and
            // a zero duration skips the loop and sets the target at once.
            fadeCanvasGroup.alpha = Mathf.Lerp(startAlpha, targetAlpha, totalTime / duration);
            yield return null;
        }
        fadeCanvasGroup.alpha = targetAlpha;

        // Hidden only once fully clear; at full opacity it stays active to cover the load.
        if (targetAlpha <= 0f)
        {
            SetFadeActive(false);
        }
    }

    void SetFadeActive(bool active)
    {
        // Deactivating FrontUI's own object would stop its coroutines, so a group placed on the
        // root is never switched off.
        if (fadeCanvasGroup.gameObject != gameObject)
        {
            fadeCanvasGroup.gameObject.SetActive(active);
        }
    }
}
