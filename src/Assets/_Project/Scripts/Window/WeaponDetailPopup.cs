/*
 * Reveals the popup by widening two masks from 1 unit to 508 and 712 over 0.6 s, the second
 * starting 0.4 s later. DOKill restarts any unfinished reveal.
 */
using DG.Tweening;
using UnityEngine;

public class WeaponDetailPopup : MonoBehaviour
{
    [SerializeField]
    private RectTransform rectMask01;

    [SerializeField]
    private RectTransform rectMask02;

    private void OnEnable()
    {
        rectMask01.sizeDelta = new Vector2(1, 128);
        rectMask02.sizeDelta = new Vector2(1, 338);

        rectMask01.DOKill();

        rectMask01.DOSizeDelta(new Vector2(508, 128), 0.6f).SetEase(Ease.OutCubic);

        rectMask02.DOKill();
        rectMask02.DOSizeDelta(new Vector2(712, 338), 0.6f).SetEase(Ease.OutCubic).SetDelay(0.4f);
    }
}
