/*
 * Moves the camera horizontally after a target, keeping it inside the map's x bounds, and lets
 * touch-pad input temporarily take over. FollowOnlyX runs as a coroutine started by SetTarget.
 * PointerDown sets the shared isPause flag, which makes that loop skip its moves, and records the
 * start and goal positions that Drag blends between. During a drag, the camera zooms out and
 * shifts, then is pushed back inside the bounds. PointerUp eases the zoom back to 5 and clears
 * isPause, so following resumes.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class CameraFollow : MonoBehaviour {
    [HideInInspector]
    new public Transform transform;

    Transform target;

    private float clampXMin = ConstValue.MapSizeMinX;
    private float clampXMax = ConstValue.MapSizeMaxX;

    float offsetX;
    bool isPause;

    Camera myCamera;
    Vector3 startPos;
    Vector3 targetPos;

    void Awake () {
        transform = GetComponent<Transform> ();
        myCamera = GetComponent<Camera> ();

        TouchPad.Instance.pointerDownAction += PointerDown;
        TouchPad.Instance.dragAction += Drag;
        TouchPad.Instance.pointerUpAction += PointerUp;
    }

    void Start()
    { 
        // World x of the viewport's left edge, read once at startup; FollowOnlyX uses it to widen
        // the clamp range.
        offsetX = Camera.main.ViewportToWorldPoint (new Vector3 (0, 0.5f, 0)).x;
    }

    public void SetTarget (Transform target) {
        // For stage 99 in Boss mode, no target is stored and no follow loop starts.
        if (PlayerInfo.Instance.stageSelect == 99 &&
            PlayerInfo.Instance.myData.selectedStageMode == StageMode.Boss)
            return;
        
        this.target = target;
        // Each call starts a further coroutine; none is stopped here.
        StartCoroutine (FollowOnlyX ());
    }

    IEnumerator FollowOnlyX () {
        WaitForFixedUpdate wait = new WaitForFixedUpdate ();

        while (true) {
            if (isPause) {
                yield return new WaitForEndOfFrame ();
                continue;
            }
            var newPos = transform.position;
            // Only x tracks the target; y and z keep the camera's current values.
            newPos.x = Mathf.Clamp (target.position.x, clampXMin - offsetX, clampXMax + offsetX);
            // The blend factor is deltaTime times 12. At 60 fps that is 0.2, so each frame closes
            // about a fifth of the remaining gap.
            transform.position = Vector3.Lerp (transform.position, newPos, Time.deltaTime * 12);
            yield return new WaitForEndOfFrame ();
        }
    }

    void PointerDown (float strength, Vector3 normalVec, Vector3 controlVec) {
        startPos = transform.position;
        // The drag goal is 17% of the way from the current position toward (0, 0, -10).
        targetPos = Vector3.Lerp (startPos, new Vector3 (0, 0, -10), 0.17f);
        isPause = true;
    }

    void Drag (float strength, Vector3 normalVec, Vector3 controlVec) {
        if (PlayerInfo.Instance.stageSelect == 99 && PlayerInfo.Instance.myData.selectedStageMode == StageMode.Boss)
            return;
        
        // Strength 0 gives size 5 and strength 1 gives 5.85; for example, 0.5 gives 5.425.
        myCamera.orthographicSize = Mathf.Lerp (5f, 5.85f, strength);

        Vector3 tempVec = Vector3.zero;
        // normalVec.x in [-1, 1] maps linearly to a shift in [-0.7, 0.7]; for example, -0.5 gives
        // -0.35. It is subtracted, so the camera moves opposite the vector.
        if (normalVec.x < 0) {
            float inverst = Mathf.InverseLerp (0, -1, normalVec.x);
            tempVec.x = Mathf.Lerp (0, -0.7f, inverst);
        } else {
            float inverst = Mathf.InverseLerp (0, 1, normalVec.x);
            tempVec.x = Mathf.Lerp (0, 0.7f, inverst);
        }

        transform.position = Vector3.Lerp (startPos, targetPos - tempVec, strength);
        var RightX = Camera.main.ViewportToWorldPoint (new Vector3 (1, 0.5f, 0)).x;
        var LeftX = Camera.main.ViewportToWorldPoint (new Vector3 (0, 0.5f, 0)).x;
        float offset = 0f;
        bool isMinus = true;

        // Any overflow of the visible edges past the map bounds is measured and the camera is
        // pushed back by it. If both edges overflow, the left correction wins because it is
        // assigned last.
        if (RightX > clampXMax) {
            offset = RightX - clampXMax;
        }

        if (LeftX < clampXMin) {
            isMinus = false;
            offset = clampXMin - LeftX;
        }
        var curPos = transform.position;

        if (offset > 0) {
            if (isMinus)
                curPos.x -= offset;
            else
                curPos.x += offset;
            transform.position = curPos;
        }

    }
    void PointerUp (float strength, Vector3 normalVec, Vector3 controlVec) {
        // Kills any running size tween before easing back to size 5 over 0.3 s.
        myCamera.DOKill ();
        myCamera.DOOrthoSize (5f, 0.3f);
        isPause = false;
    }

}
