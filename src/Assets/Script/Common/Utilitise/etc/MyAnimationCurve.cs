/*
 * Keeps one instance that survives scene loads and holds easing curves set in the Inspector; any
 * later copy destroys its whole object. NegativeCameraSphere reads outQuad through Instance.
 */
using UnityEngine;

public class MyAnimationCurve : MonoBehaviour
{
    public static MyAnimationCurve Instance;

    public AnimationCurve outQuad;
    public AnimationCurve inQuad;

    public AnimationCurve outBack;
    public AnimationCurve inBack;

    public AnimationCurve myCustomize;

    void Awake()
    {
        if(Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
