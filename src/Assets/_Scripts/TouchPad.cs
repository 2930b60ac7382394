/*
 * A virtual joystick that tracks one pointer at a time. The pointer's offset from the pad center
 * becomes a direction, a vector and a 0..1 strength, and the knob (outCircle) follows it, clamped
 * to a radius scaled to the canvas width. Callers subscribe to the PointerAction delegates. On
 * release, strength above limitRange fires successAction and anything else fires failAction;
 * pointerUpAction fires either way before the state resets. TouchPanel positions the pad and
 * forwards pointer events to it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TouchPad : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// Holds whichever TouchPad ran Awake last; each Awake overwrites it.
    /// </summary>
    public static TouchPad Instance;

    private Canvas rootCanvas;

    [SerializeField] private UnityEngine.UI.Image centerBlackCircle;

    [SerializeField] private UnityEngine.UI.Image centerCircle;

    [SerializeField] private GameObject centerCircleGlow;

    [SerializeField] private UnityEngine.UI.Image outCircle;

    private float resultDist;

    private float radius;

    private float realRadius;

    /// <summary>
    /// A drag must exceed this strength to count as a success on release. It is static, so every
    /// pad shares it.
    /// </summary>
    public static float limitRange = 0.3f;

    public delegate void PointerAction(float strength, Vector3 normalVec, Vector3 ControlVec);

    public PointerAction successAction;
    public PointerAction failAction;
    public PointerAction dragAction;
    public PointerAction pointerUpAction;
    public PointerAction pointerDownAction;

    private PointerEventData lastEventData;

    public Vector3 ControlVector { get; private set; }

    public Vector3 ControlNormalizeVector { get; private set; }

    public float ControlStrength { get; private set; }

    /// <summary>
    /// -99 means no pointer is tracked; other pointers are ignored until Reset.
    /// </summary>
    private int touchID = -99;

    private void Awake()
    {
        Instance = this;
        rootCanvas = GetComponentInParent<Canvas>();

        ControlVector = Vector3.zero;
        ControlNormalizeVector = Vector3.zero;
        ControlStrength = 0f;

        // The radius in reference units for a 1242-wide canvas; Start rescales it.
        radius = 400f;
    }

    private void Start()
    {
        // Scales the radius by canvas width over 1242; for example, a 621-wide canvas gives 200.
        realRadius = (rootCanvas.transform as RectTransform).sizeDelta.x / 1242f * radius;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (touchID != -99)
        {
            return;
        }
        lastEventData = eventData;
        touchID = eventData.pointerId;

        SetInCircle(eventData.position);

        ControlVector = Vector3.zero;
        ControlNormalizeVector = Vector3.zero;
        ControlStrength = 0f;

        // Strength was just zeroed, so the range here is always 0.
        var range = Mathf.InverseLerp(limitRange, 1, ControlStrength);

        centerCircle.transform.localScale = Vector3.zero;
        centerCircleGlow.SetActive(false);
        centerBlackCircle.color = new Color(1f, 1f, 1f, 0.5f);

        //Effect Targeting

        UIGameManager.Instance.CircleTarget(GameLogic.Instance.NowPlayerTrans);

        if (pointerDownAction != null)
        {
            pointerDownAction(range, ControlNormalizeVector, ControlVector);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (touchID != eventData.pointerId)
        {
            return;
        }

        SetInCircle(eventData.position);

        // Maps strength limitRange..1 onto a knob scale of 0..1. For example, strength 0.65 gives
        // 0.5, and anything at or below 0.3 gives 0.
        var range = Mathf.InverseLerp(limitRange, 1, ControlStrength);

        centerCircle.transform.localScale = Vector3.one * range;

        if (range >= 1)
        {
            centerCircleGlow.SetActive(true);
        }
        else
        {
            centerCircleGlow.SetActive(false);
        }

        if (ControlStrength <= limitRange)
        {
            centerBlackCircle.color = new Color(1f, 1f, 1f, 0.5f);
        }
        else
        {
            centerBlackCircle.color = Color.white;
        }

        if (dragAction != null)
        {
            dragAction(ControlStrength, ControlNormalizeVector, ControlVector);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (touchID != eventData.pointerId)
        {
            return;
        }

        // A strength exactly equal to limitRange counts as a fail.
        if (ControlStrength > limitRange)
        {
            if (successAction != null)
            {
                successAction(ControlStrength, ControlNormalizeVector, ControlVector);
            }

            // TouchBlockOn is skipped while the new-item popup is active.
            if (!UIGameManager.Instance.newItemPopup.gameObject.activeSelf)
            {
                UIGameManager.Instance.TouchBlockOn();
            }

            if (PlayerInfo.Instance.myData.isTutorialPlaying && TutorialManager.Instance != null)
            {
                TutorialManager.Instance.NowTutorialOff();
            }
        }
        else
        {
            if (failAction != null)
            {
                failAction(ControlStrength, ControlNormalizeVector, ControlVector);
            }
        }

        if (pointerUpAction != null)
        {
            pointerUpAction(ControlStrength, ControlNormalizeVector, ControlVector);
        }

        // Reset frees touchID so the next OnPointerDown is accepted.
        Reset();
    }

    /// <summary>
    /// Replays the stored pointer-down event as a release, firing the same callbacks. With no
    /// active touch, lastEventData is null and nothing happens.
    /// </summary>
    public void ForceTouchUp()
    {
        if (lastEventData != null)
        {
            OnPointerUp(lastEventData);

        }
    }

    public void Reset()
    {
        touchID = -99;
        lastEventData = null;

        outCircle.transform.localPosition = Vector3.zero;

        ControlVector = Vector2.zero;
        ControlNormalizeVector = Vector2.zero;
        ControlStrength = 0f;
    }

    void SetInCircle(Vector2 screenPos)
    {
        Vector2 retPos = Vector2.zero;
        // Overlay canvases need a null camera for the conversion; other render modes use the
        // canvas camera. If the conversion fails, no state changes.
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(transform as RectTransform, screenPos, rootCanvas.renderMode == RenderMode.ScreenSpaceOverlay ? null : rootCanvas.worldCamera, out retPos))
        {
            resultDist = retPos.magnitude;

            // Outside the radius, the direction is normalized, strength is capped at 1 and the
            // knob is pinned to the edge.
            if (resultDist > realRadius)
            {
                retPos.Normalize();
                ControlVector = retPos;
                ControlNormalizeVector = retPos;
                ControlStrength = 1;
                retPos *= realRadius;
            }
            else if (resultDist == 0)
            {
                ControlVector = Vector3.zero;
                ControlNormalizeVector = Vector3.zero;
                ControlStrength = 0f;
            }
            else
            {
                // Inside the radius, for example with realRadius 200, offset (60,80) gives
                // distance 100, strength 0.5, ControlVector (0.3,0.4) and normal (0.6,0.8).
                ControlVector = retPos / realRadius;
                ControlNormalizeVector = retPos.normalized;
                ControlStrength = resultDist / realRadius;
            }

            outCircle.transform.localPosition = retPos;
        }
    }
}
