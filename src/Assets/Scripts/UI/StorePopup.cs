/*
 * Shows a pop-up describing one store item, which SetData fills in, with a bouncing scale-in and
 * open and close sounds. Close only deactivates the object, so the next OnEnable replays the
 * animation.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class StorePopup : MonoBehaviour
{
    [SerializeField] Transform panelTrans;

    [SerializeField] Image iconImage;
    [SerializeField] Text nameText;
    [SerializeField] Text contentText;
    [SerializeField] Text priceText;

    private StoreData selectedData;

    private void Awake()
    {
        
    }

    private void OnEnable()
    {
        // Resetting to 60% scale first makes every opening tween from small to full size over 0.15
        // seconds, even if an earlier tween was cut short.
        panelTrans.localScale = Vector3.one * 0.6f;
        panelTrans.DOScale(1f, 0.15f).SetEase(Ease.OutBounce);

        AudioManager.Instance.PlaySFX("ui_popup_open");
    }

    public void SetData(StoreData data)
    {
        nameText.text = data.name;
        contentText.text = data.content;
        priceText.text = data.price.ToString("N0");
        iconImage.sprite = data.icon;
        selectedData = data;
    }

    public void Close()
    {
        AudioManager.Instance.PlaySFX("ui_popup_close");
        this.gameObject.SetActive(false);
    }
}
