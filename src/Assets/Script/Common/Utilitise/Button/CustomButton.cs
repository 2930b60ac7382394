/*
 * Gives a UI element pressed and released looks, by color or by sprite, and fires serialized
 * events on press and on release. A press records its pointer id. Unless multi-touch is allowed,
 * presses and releases from other pointers are ignored until Reset clears the id on release or
 * disable. The press event is delayed to the end of the frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System.Collections;

public class CustomButton : MonoBehaviour ,IPointerDownHandler, IPointerUpHandler
{
    public Image targetImage;

    public ButtonType type;

    public Color onDownColor = new Color(0.3f, 0.3f, 0.3f, 1);
    public Color onUpColor = Color.white;

    public bool isButtonBlock;

    public bool isMultiTouchActive;

    
    public Sprite onDownSprite;

    public Sprite onUpSprite;

    [SerializeField]
    private UnityEvent onDownEvent;
    [SerializeField]
    private UnityEvent onUpEvent;
    [SerializeField]
    private UnityEvent onSlideEvent;

    Vector3 startPos;
    RectTransform myRectTransform;
    Canvas myCanvas;

    Sprite myOriginalSprite;

    public GameObject slideArrowImage;

    /// <summary>
    /// -99 marks that no press is active; it differs from the ids Unity gives mouse buttons and
    /// touches.
    /// </summary>
    int pointerId = -99;

    void Awake()
    {
        if(targetImage == null)
            targetImage = GetComponent<Image>();

        myRectTransform = transform as RectTransform;
        startPos = myRectTransform.anchoredPosition3D;

        myCanvas = GetComponentInParent<Canvas>();

        myOriginalSprite = targetImage.sprite;
    }

    public void OnPointerDown(PointerEventData eventData)
    {

        // Without multi-touch, a second pointer cannot start a press while one is held.
        if(isMultiTouchActive == false && pointerId != -99)
        {
            return;
        }

        if (isButtonBlock)
            return;

        // The coroutine runs onDownEvent at the end of the frame, after pointerId and the pressed
        // look below have been set.
        StartCoroutine(OnPointerDownInvokeCorou());
        pointerId = eventData.pointerId;

        switch (type)
        {
            case ButtonType.Color:
                targetImage.color = onDownColor;
                break;
            case ButtonType.Sprite:
                targetImage.sprite = onDownSprite;
                break;
        }
    }
    
    IEnumerator OnPointerDownInvokeCorou()
    {
        yield return new WaitForEndOfFrame();
        onDownEvent.Invoke();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
            
        // A release from any pointer other than the pressing one is ignored, and a release after a
        // blocked press finds -99 and returns too; with multi-touch on, every release fires
        // onUpEvent.
        if(isMultiTouchActive == false && pointerId != eventData.pointerId)
        {
                return;
        }

        onUpEvent.Invoke();

        Reset();
    }

    void OnDisable()
    {
        Reset();
    }

    /// <summary>
    /// Only the Color and Sprite types change the image; any other type value leaves it untouched.
    /// </summary>
    void Reset()
    {
        pointerId = -99;

        switch (type)
        {
            case ButtonType.Color:
                targetImage.color = onUpColor;
                break;
            case ButtonType.Sprite:
                targetImage.sprite = onUpSprite;
                break;
        }

    }

    Vector2 GetLocalAnchoredPos(Vector2 screenPos)
    {
        Vector2 pos;
        // Screen Space Overlay canvases need a null camera for this conversion; Vector2.zero is
        // returned when the point cannot be mapped.
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(myRectTransform, screenPos, myCanvas.renderMode == RenderMode.ScreenSpaceOverlay ? null : myCanvas.worldCamera, out pos))
        {
            return pos;
        }
        return Vector2.zero;
    }

    public void ButtonSpriteOriginal()
    {
        targetImage.gameObject.SetActive(true);
    }

    /// <summary>
    /// If targetImage sits on this object, deactivating it also triggers OnDisable and so Reset.
    /// </summary>
    public void ButtonSpriteSlide()
    {
        targetImage.gameObject.SetActive(false);
    }
}
