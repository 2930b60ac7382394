/*
 * While enabled with isBoing set, pulses the target between its current scale and 1.1. On disable
 * it stops the tween and restores scale 1, so the next enable starts from normal size.
 */
using UnityEngine;
using DG.Tweening;


public class TutorialTarget : MonoBehaviour
{
    [SerializeField]
    Transform targetTrans;
    Transform targetParent;

    public bool isBoing = true;

    private void OnEnable()
    {
        if(isBoing && targetTrans)
            targetTrans.DOScale(1.1f, 0.4f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
    }

    private void OnDisable()
    {
        if (targetTrans == null)
            return;

        if (isBoing)
        {
            targetTrans.DOKill();
            targetTrans.localScale = Vector3.one;
        }
    }
}
