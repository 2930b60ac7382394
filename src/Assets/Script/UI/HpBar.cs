/*
 * Places a UI health bar over a world position and sets how full it is. Awake looks for the Image
 * to fill on this object, then on its children, then on its parents. SetPosition scales the main
 * camera's viewport point by canvasSize, so canvasSize must be set first.
 */
using UnityEngine;
using UnityEngine.UI;

public class HpBar : MonoBehaviour
{
    [HideInInspector]
    public RectTransform rectTransform;
    [SerializeField] private Image myImage;
    public Vector2 canvasSize;
    public Camera uiCamera;
    private void Awake()
    {
        rectTransform = transform as RectTransform;
        if (myImage == null)
        {
            myImage = GetComponent<Image>();
            if (myImage == null)
            {
                myImage = GetComponentInChildren<Image>();
                if (myImage == null)
                {
                    myImage = GetComponentInParent<Image>();
                }
            }
        }
    }

    public void SetFillAmount(float ratio)
    {
        if (myImage)
        {
            myImage.fillAmount = ratio;
        }
    }

    public void SetPosition(Vector3 pos)
    {
        Vector3 canvasPos = Camera.main.WorldToViewportPoint(pos);

        // For example, viewport (0.5, 0.5) on a 1920 by 1080 canvas gives (960, 540), measured
        // from the anchor.
        rectTransform.anchoredPosition = new Vector3(canvasPos.x * canvasSize.x, canvasPos.y * canvasSize.y);
    }
}
