/*
 * Steps through an ordered array of tutorial objects. OpenTutorialNum jumps to a step and shows
 * only that one, NextTutorial hides the current step and shows the next, and NowTutorialOff hides
 * the current step without advancing. num holds the current step and equals the array length once
 * the last step has been passed, which the guards treat as finished. It also fades a dark overlay
 * image and toggles whether that image blocks raycasts.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TutorialManager : MonoBehaviour
{
    public static TutorialManager Instance;

    [SerializeField]
    private Image blackImage;
    [SerializeField]
    private GameObject[] tutorialObjs;
    [SerializeField]
    private CanvasGroup canvasGroup;

    public int num { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    public void RaycastSetActive(bool active)
    {
        if(blackImage)
        {
            blackImage.raycastTarget = active;
        }
    }

    public void SetAlpha(bool isOn)
    {
        if (canvasGroup == null)
            return;

        // Kills tweens on the canvas group; the fade itself tweens the image's colour over 0.2
        // seconds to 70% or 0% black.
        canvasGroup.DOKill();

        if (isOn)
        {
            blackImage.DOColor(new Color(0f, 0f, 0f, 0.7f), 0.2f);
        }
        else
        {
            blackImage.DOColor(new Color(0f, 0f, 0f, 0f), 0.2f);
        }
    }

    public void NowTutorialOff()
    {
        if (num >= tutorialObjs.Length)
            return;

        tutorialObjs[num].SetActive(false);
    }

    public void NextTutorial()
    {
        if (num >= tutorialObjs.Length)
            return;

        tutorialObjs[num].SetActive(false);

        // With 3 objects and num at 2, this hides step 2, num becomes 3 and no step shows; later
        // calls return at the guard.
        if (++num < tutorialObjs.Length)
        {
            tutorialObjs[num].SetActive(true);
        }
    }

    /// <summary>
    /// An index outside the array activates no object but is still stored in num.
    /// </summary>
    public void OpenTutorialNum(int index)
    {
        for(int i = 0; i < tutorialObjs.Length; i++)
        {
            if(i == index)
            {
                tutorialObjs[i].SetActive(true);
            }
            else
            {
                tutorialObjs[i].SetActive(false);
            }
        }
        num = index;
    }
}
