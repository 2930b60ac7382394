/*
 * Spins its object around the Z axis every frame at rotatePerSec degrees per second; Stop eases it
 * back to no rotation with DOTween.
 */
using UnityEngine;
using DG.Tweening;

public class RotateZ : MonoBehaviour
{
    [HideInInspector]
    public Transform transform;

    public bool isRotate;
    /// <summary>
    /// -360 with timeScale 1 is one full turn per second in the negative direction.
    /// </summary>
    public float rotatePerSec = -360;

    public bool isUnscaleTime = true;
    public float timeScale = 1;

    private void Awake()
    {
        transform = GetComponent<Transform>();
    }

    void Update()
    {
        if (!isRotate)
            return;
            
        if(isUnscaleTime)
            transform.Rotate(0, 0, rotatePerSec * Time.unscaledDeltaTime * timeScale);
        else 
            transform.Rotate(0, 0, rotatePerSec * Time.deltaTime * timeScale);  

    }

    public void Stop()
    {
        transform.DORotateQuaternion(Quaternion.identity, 0.5f).SetEase(Ease.OutBack);

        // Clearing isRotate keeps Update from fighting the half-second ease-back tween.
        isRotate = false;
    }
}
