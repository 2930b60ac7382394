/*
 * Grows two spheres from zero to a target scale one after the other, driven by chained calls. The
 * setters store options. DoScale and DoSecondScale each start a coroutine that waits one frame
 * plus an optional delay, then scales its sphere along the shared outQuad curve. The second
 * coroutine then calls the completion action and hides and zeroes both spheres, the same state
 * OnEnable sets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NegativeCameraSphere : MonoBehaviour
{
    [SerializeField]
    private Transform firstSphere;
    [SerializeField]
    private Transform secondSphere;

    /// <summary>
    /// The action is kept after it runs, so a later sequence without OnCompleted invokes it again.
    /// </summary>
    private System.Action OnCompletedAction;

    private bool isUnscaleTime;

    /// <summary>
    /// DoSecondScale reuses this value, so the second sphere reaches the size given to the latest
    /// DoScale, or 1 if none came first.
    /// </summary>
    private float targetSize = 1f;

    private float delayTime = 0f;
    private float durationTime = 0f;

    private float secondDelayTime = 0f;
    private float secondDurationTime = 0f;

    void OnEnable()
    {
        firstSphere.gameObject.SetActive(false);
        secondSphere.gameObject.SetActive(false);

        firstSphere.localScale = Vector3.zero;
        secondSphere.localScale = Vector3.zero;

        delayTime = 0;
        secondDelayTime = 0;
    }

    public NegativeCameraSphere SetUpdate(bool isBool)
    {
        isUnscaleTime = isBool;
        return this;
    }

    /// <summary>
    /// Setters chained after this call in the same frame still apply, because Scale reads the
    /// delay, time mode and duration only after its first one-frame wait.
    /// </summary>
    public NegativeCameraSphere DoScale(float size, float duration)
    {
        targetSize = size;
        durationTime = duration;

        StartCoroutine(Scale());

        return this;
    }

    public NegativeCameraSphere DoSecondScale(float duration)
    {
        secondDurationTime = duration;

        StartCoroutine(SecondScale());

        return this;
    }

    public NegativeCameraSphere SetDelay(float time)
    {
        delayTime = time;
        return this;
    }

    public NegativeCameraSphere SetSecondDelay(float time)
    {
        secondDelayTime = time;
        return this;
    }

    public NegativeCameraSphere OnCompleted(System.Action action)
    {
        OnCompletedAction = action;
        return this;
    }

    IEnumerator Scale()
    {
        yield return null;
        if (delayTime != 0)
        {
            if (isUnscaleTime)
                yield return new WaitForSecondsRealtime(delayTime);
            else
                yield return new WaitForSeconds(delayTime);
        }

        float totalTime = 0;

        float duration = durationTime;

        // A MyAnimationCurve instance must already exist in the game for this to run.
        AnimationCurve ac = MyAnimationCurve.Instance.outQuad;

        firstSphere.gameObject.SetActive(true);

        while (true)
        {
            if(isUnscaleTime)
                totalTime += Time.unscaledDeltaTime;
            else
                totalTime += Time.deltaTime;

            // The ratio is unclamped, so on the last frame it can pass 1; with duration 0.5 and a
            // frame ending at 0.51, the curve is evaluated at 1.02 before the loop stops.
            float ratio = totalTime / duration;

            float realRatio = ac.Evaluate(ratio);

            // LerpUnclamped lets a curve that overshoots 1 push the sphere past targetSize.
            float newScale = Mathf.LerpUnclamped(0f, targetSize, realRatio);

            firstSphere.localScale = Vector3.one * (newScale);

            if (totalTime >= duration)
                break;

            yield return null;
        }
    }

    IEnumerator SecondScale()
    {
        yield return null;
        if (secondDelayTime != 0)
        {
            if (isUnscaleTime)
                yield return new WaitForSecondsRealtime(secondDelayTime);
            else
                yield return new WaitForSeconds(secondDelayTime);
        }
        float totalTime = 0;

        float duration = secondDurationTime;

        secondSphere.gameObject.SetActive(true);

        AnimationCurve ac = MyAnimationCurve.Instance.outQuad;

        while (true)
        {
            if(isUnscaleTime)
                totalTime += Time.unscaledDeltaTime;
            else
                totalTime += Time.deltaTime;

            float ratio = totalTime / duration;

            float realRatio = ac.Evaluate(ratio);

            float newScale = Mathf.LerpUnclamped(0f, targetSize, realRatio);

            secondSphere.localScale = Vector3.one * (newScale);

            if (totalTime >= duration)
                break;

            yield return null;
        }

        // The action runs before Reset, so it sees both spheres still at full size.
        if (OnCompletedAction != null)
            OnCompletedAction.Invoke();

        Reset();
    }

    private void Reset()
    {
        firstSphere.gameObject.SetActive(false);
        secondSphere.gameObject.SetActive(false);

        firstSphere.localScale = Vector3.zero;
        secondSphere.localScale = Vector3.zero;

        delayTime = 0;
        secondDelayTime = 0;
    }
}
