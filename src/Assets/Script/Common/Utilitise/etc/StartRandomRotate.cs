/*
 * On each enable, gives modelTrans, if set, a random Z rotation from 0 to 360 degrees.
 */
using UnityEngine;

public class StartRandomRotate : MonoBehaviour
{
    public Transform modelTrans;

    void OnEnable()
    {
        if (modelTrans)
        {
            modelTrans.localRotation = Quaternion.Euler(0, 0, Random.Range(0f, 360f));
        }
    }
}
