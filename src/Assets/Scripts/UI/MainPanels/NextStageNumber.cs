/*
 * Holds two stage labels and, when they differ, slides the old one up to y 100 and the new one to
 * y 0 with a bounce.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class NextStageNumber : MonoBehaviour
{
    [SerializeField]
    RectTransform beforeTrans;
    [SerializeField]
    RectTransform nextTrans;
    [SerializeField]
    Text beforeText;
    [SerializeField]
    Text nextText;

    string before;
    string next;

    public void Set(string before, string next)
    {
        this.before = before;
        this.next = next;

        beforeText.text = before;
        nextText.text = next;
    }

    public void Move()
    {
        // Equal values mean the stage did not change, so nothing moves.
        if (before == next)
            return;
        
        beforeTrans.DOAnchorPosY(100, 0.4f).SetEase(Ease.OutBounce);
        nextTrans.DOAnchorPosY(0, 0.4f).SetEase(Ease.OutBounce);
    }
}
