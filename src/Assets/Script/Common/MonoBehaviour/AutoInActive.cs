/*
 * Deactivates its object duration seconds of scaled time after each enable.
 */
using UnityEngine;

public class AutoInActive : MonoBehaviour
{
    public float duration = 0.6f;
    void OnEnable()
    {
        Invoke("Inactive", duration);
    }

    /// <summary>
    /// Cancelling keeps a call queued by an earlier enable from hiding the object too soon after it
    /// is re-enabled.
    /// </summary>
    void OnDisable()
    {
        if (IsInvoking("Inactive"))
        {
            CancelInvoke("Inactive");
        }
    }

    void Inactive()
    {
        gameObject.SetActive(false);
    }
}
