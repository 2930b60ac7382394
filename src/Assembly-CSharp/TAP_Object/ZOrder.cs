/*
 * Copies each object's world y into z so its draw depth follows its vertical position. FixedUpdate
 * only rewrites the position after y has changed.
 */
using UnityEngine;

public class ZOrder : MonoBehaviour
{
    [HideInInspector]
    public Transform transform;

    private float lastMyY;

    private void Awake()
    {
        transform = GetComponent<Transform>();
    }
    private void Start()
    {
        var myPos = transform.position;
        lastMyY = myPos.y;
        myPos.z = myPos.y;
        transform.position = myPos;
    }
    private void FixedUpdate()
    {
        var myPos = transform.position;
        // This skips the position write on physics steps where the object has not moved
        // vertically.
        if (lastMyY != myPos.y)
        {
            myPos.z = myPos.y;
            transform.position = myPos;
        }
        lastMyY = myPos.y;
    }
}
