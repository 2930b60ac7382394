/*
 * Creates health bars through its static Instance. GetNewHpBar places a UI bar under hpbarPivot
 * and hands it the canvas size before positioning it, since SetPosition scales by that size.
 * GetNewHpSpriteBar makes a world-space sprite bar at the given position. Both fill the new bar to
 * ratio, which is full by default. Each returns null when its prefab is not assigned.
 */
using UnityEngine;

public class UI_HpbarManager : MonoBehaviour
{
    public static UI_HpbarManager Instance;

    [SerializeField] private GameObject hpbarSrc;
    [SerializeField] private GameObject hpSpriteBarSrc;
    [SerializeField] private RectTransform canvasRect;
    [SerializeField] private Transform hpbarPivot;

    [SerializeField] private Camera uiCamera;

    private void Awake()
    {
        Instance = this;
    }

    public HpBar GetNewHpBar(Vector3 worldPos, float ratio = 1)
    {
        if (hpbarSrc != null)
        {
            GameObject newHpBarObject = Instantiate(hpbarSrc, hpbarPivot);
            HpBar newHpBar = newHpBarObject.GetComponent<HpBar>();
            newHpBar.canvasSize = canvasRect.sizeDelta;
            newHpBar.SetPosition(worldPos);
            newHpBar.SetFillAmount(ratio);
            newHpBar.uiCamera = uiCamera;
            return newHpBar;
        }

        return null;
    }

    public HpSpriteBar GetNewHpSpriteBar(Vector3 worldPos, float ratio = 1)
    {
        if (hpSpriteBarSrc != null)
        {
            GameObject newHpSpriteBarObject = Instantiate(hpSpriteBarSrc);
            HpSpriteBar newHpSpriteBar = newHpSpriteBarObject.GetComponent<HpSpriteBar>();
            newHpSpriteBar.SetPosition(worldPos);
            newHpSpriteBar.SetFillAmount(ratio);
            return newHpSpriteBar;
        }

        return null;
    }
}
