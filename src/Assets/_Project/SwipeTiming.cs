/*
 * Drives the swipe aim arrow and a timing meter from TouchPad events. Pointer down resets
 * dragTime, which Update advances in unscaled time and shows as Timing, a triangle wave that rises
 * from 0 to 1 over cycleTime and falls back. IsPerfectTiming holds while dragging with Timing at
 * or above perfectStart. Pointer up clears the dragging flag and hides both the arrow and the
 * meter.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwipeTiming : MonoBehaviour
{
    public static SwipeTiming Instance;

    [SerializeField]
    private Transform arrowTrans;
    [SerializeField]
    private float arrowMaxLength = 1.5f;
    [SerializeField]
    private GameObject timingObj;
    [SerializeField]
    private Image timingFillImage;
    [SerializeField]
    private float cycleTime = 1f;
    [SerializeField]
    [Range(0f, 1f)]
    private float perfectStart = 0.85f;

    [HideInInspector]
    public bool isArrowEnable = true;

    private bool isDragging;
    private float dragTime;

    public float Timing
    {
        get
        {
            float t = (dragTime / cycleTime) % 2f;
            // With a cycleTime of 1, a dragTime of 0.4 gives 0.4, 1.3 gives 2 − 1.3 = 0.7, and 2.5
            // gives 0.5.
            return t <= 1f ? t : 2f - t;
        }
    }

    public bool IsPerfectTiming
    {
        get
        {
            // PointerUp clears isDragging, so a listener that needs this on release must read it
            // before that handler runs.
            return isDragging && Timing >= perfectStart;
        }
    }

    private void Awake()
    {
        Instance = this;
        Hide();
    }

    private void Start()
    {
        // Subscribing in Start instead of Awake lets TouchPad set its Instance in its own Awake
        // first.
        if (TouchPad.Instance != null)
        {
            TouchPad.Instance.pointerDownAction += PointerDown;
            TouchPad.Instance.dragAction += Drag;
            TouchPad.Instance.pointerUpAction += PointerUp;
        }
    }

    private void OnDestroy()
    {
        if (TouchPad.Instance != null)
        {
            TouchPad.Instance.pointerDownAction -= PointerDown;
            TouchPad.Instance.dragAction -= Drag;
            TouchPad.Instance.pointerUpAction -= PointerUp;
        }
    }

    private void Update()
    {
        if (!isDragging)
            return;

        dragTime += Time.unscaledDeltaTime;
        if (timingFillImage)
        {
            timingFillImage.fillAmount = Timing;
        }
    }

    void PointerDown(float strength, Vector3 normalVec, Vector3 controlVec)
    {
        isDragging = true;
        dragTime = 0f;
        if (timingObj)
        {
            timingObj.SetActive(true);
        }
    }

    void Drag(float strength, Vector3 normalVec, Vector3 controlVec)
    {
        if (!arrowTrans)
            return;

        bool show = isArrowEnable && strength > TouchPad.limitRange && GameLogic.Instance != null && GameLogic.Instance.player.Count > 0;
        arrowTrans.gameObject.SetActive(show);
        if (!show)
            return;

        arrowTrans.position = GameLogic.Instance.NowPlayerTrans.position;
        // Points the arrow opposite normalVec, the same direction in which PlayerBall fires.
        arrowTrans.up = -normalVec;
        // Length scales with strength; a strength of 0.8 with an arrowMaxLength of 1.5 gives 1.2.
        arrowTrans.localScale = new Vector3(1f, strength * arrowMaxLength, 1f);
    }

    void PointerUp(float strength, Vector3 normalVec, Vector3 controlVec)
    {
        isDragging = false;
        Hide();
    }

    void Hide()
    {
        if (arrowTrans)
        {
            arrowTrans.gameObject.SetActive(false);
        }
        if (timingObj)
        {
            timingObj.SetActive(false);
        }
    }
}
