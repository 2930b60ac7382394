/*
 * Loads mainScene in the background while an opening animation plays, and switches to it only
 * after that animation's layer-0 state has played through once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


public class GoMain : MonoBehaviour
{
    [SerializeField]
    private Animator openingAnim;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(SceneLoad());
    }
    IEnumerator SceneLoad()
    {
        AsyncOperation  info =  SceneManager.LoadSceneAsync("mainScene");
        // With activation held off, the load stops short of switching scenes, so the opening can
        // finish before the swap.
        info.allowSceneActivation = false;

        while (true)
        {

            AnimatorStateInfo state = openingAnim.GetCurrentAnimatorStateInfo(0);

            if (state.normalizedTime >= 1f)
            {
                break;
            }

            yield return null;
        }

        info.allowSceneActivation = true;
    }
}
