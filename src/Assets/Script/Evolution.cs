/*
 * Shows a weapon's evolution panel. Each slot takes its array position as its grade. The
 * translated description types itself in, and every enable fades the panel in and slides it up
 * from below.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Evolution : MonoBehaviour
{
    [SerializeField]
    private Text contentText;
    [SerializeField]
    private EvolutionSlot[] evolutionSlots;
    [SerializeField]
    private CanvasGroup canvasGroup;
    [HideInInspector]
    public RectTransform rectTransform;

    public void SetWeaponData(MyInventoryWeapon data)
    {
        for (int i = 0; i < evolutionSlots.Length; i++)
        {
            evolutionSlots[i].SetData(data.baseData,i);
        }
        contentText.text = string.Empty;
        var content = LanguageManager.instance.translate(data.baseData.name + "_content");
        // Typing speed is fixed per character: a 50-character text takes 50 × 0.08 = 4 seconds,
        // and it starts after a 0.5 second delay.
        var time = content.Length * 0.08f;
        contentText.DOText(content, time).SetDelay(0.5f);
    }

    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        contentText.font = LanguageManager.instance.getLanguageFont();
    }

    private void OnEnable()
    {
        canvasGroup.alpha = 0f;
        // Killing running tweens first lets a re-enable during an animation restart cleanly from
        // alpha 0.
        canvasGroup.DOKill();
        canvasGroup.DOFade(1f, 0.6f);

        rectTransform.anchoredPosition3D = new Vector3(0f, -700f, 0f);
        rectTransform.DOKill();
        rectTransform.DOAnchorPosY(0f, 0.4f);
    }
}
