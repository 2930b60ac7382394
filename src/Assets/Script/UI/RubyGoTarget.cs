/*
 * Flies one ruby sprite to a target and destroys it on arrival. GoTarget pops its scale from 0.6
 * to 1.6 over 0.3 seconds. After a 0.7 second pause, Move drives position, spin and a shrink back
 * to 0.6 along the curve anim over a random 0.56 to 0.8 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class RubyGoTarget : MonoBehaviour
{
    [HideInInspector] public Transform transform;

    [SerializeField] private AnimationCurve anim;

    private Transform myTarget;

    private void Awake()
    {
        transform = GetComponent<Transform>();
    }

    public void GoTarget(Transform target)
    {
        myTarget = target;
        transform.localScale = Vector3.one * 0.6f;
        transform.DOScale(1.6f, 0.3f);
        StartCoroutine(Move());
    }

    IEnumerator Move()
    {
        float totalTime = 0;
        float duration = Random.Range(0.56f, 0.8f);
        Vector3 pos = transform.position;
        float rotateValue = Random.Range(-1500f, 1500f);
        float startrotate = transform.rotation.eulerAngles.z;
        yield return new WaitForSeconds(0.7f);

        while (true)
        {
            totalTime += Time.deltaTime;
            float ratio = totalTime / duration;
            ratio = anim.Evaluate(ratio);
            // The start point is fixed, but the end is read every frame, so the path follows a
            // moving target.
            transform.position = Vector3.Lerp(pos, myTarget.position, ratio);
            transform.rotation = Quaternion.Euler(0, 0, Mathf.Lerp(startrotate, rotateValue, ratio));
            transform.localScale = Vector3.one * Mathf.Lerp(1.6f, 0.6f, ratio);

            if (totalTime >= duration)
            {
                break;
            }

            yield return null;
        }

        Destroy(gameObject);
    }
}
