/*
 * An update-notice popup that fades in and bounces to full size on enable, opens a store page
 * through Application.OpenURL, and hides itself on Close.
 */
using UnityEngine;
using DG.Tweening;

public class NewUpdate : MonoBehaviour
{
    [SerializeField]
    CanvasGroup myCanvas;
    [SerializeField]
    Transform panelTrans;
 
    private void OnEnable()
    {
        myCanvas.alpha = 0f;
        myCanvas.DOFade(1f, 0.2f);
        panelTrans.localScale = Vector3.one * 0.6f;
        panelTrans.DOScale(1f, 0.15f).SetEase(Ease.OutBounce).SetDelay(0.1f);
    }

    public void GoUpdate()
    {
        Application.OpenURL("market://details?id=com.example.royalstrike");
    }

    public void Close()
    {
        AudioManager.PlayButtonClick();
        gameObject.SetActive(false);
    }
}
