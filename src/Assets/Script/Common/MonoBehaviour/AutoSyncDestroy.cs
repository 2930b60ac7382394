/*
 * Destroys its object once the Animator on it or on a child has played its current layer-0 state
 * through one full length.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AutoSyncDestroy : MonoBehaviour
{
    Animator anim;

    void Awake()
    {
        anim = GetComponentInChildren<Animator>();
    }

    void OnEnable()
    {
        StartCoroutine(AutoCorou());
    }

    IEnumerator AutoCorou()
    {
        // The one-frame wait lets the Animator enter its state before normalizedTime is read; a
        // value of 1 or more means the first playthrough has ended.
        yield return null;

        while (true)
        {
            AnimatorStateInfo info = anim.GetCurrentAnimatorStateInfo(0);
            if (info.normalizedTime >= 1)
                break;

            yield return null;
        }

        Destroy(this.gameObject);
    }
}
