/*
 * Runs a pooled missile that flies straight after Fire and speeds up as it goes. When any trigger
 * is touched, it spawns a pooled "Explosion" that carries its damage, then deactivates. It also
 * deactivates itself 4 seconds after each enable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TankMissile : MonoBehaviour
{
    [HideInInspector]
    public Transform transform;
    [HideInInspector]
    public int damage;

    private float moveSpeed = 12f;

    private void Awake() {
        transform = GetComponent<Transform>();
    }

    private void OnEnable() {
        // The timer restarts on every enable, and OnDisable cancels it, so a reused instance is
        // not switched off by a timer left over from an earlier flight.
        Invoke ("SelfDisable", 4f);
    }

    private void OnDisable() {
        if (IsInvoking("SelfDisable"))
        {
            CancelInvoke("SelfDisable");
        }
    }

    public void Fire(Vector3 dir)
    {
        transform.up = dir;
        moveSpeed = 2;
        StartCoroutine (Move (dir));
        
    }

    IEnumerator Move(Vector3 dir)
    {
        WaitForFixedUpdate wait = new WaitForFixedUpdate();
        float maxSpeed = 18f;
        float total = 0;
        float duration = 0.4f;
        // The loop never ends on its own; it stops when the GameObject is deactivated, which halts
        // its coroutines.
        while (true) {
            total += Time.fixedDeltaTime;
            float ratio = total / duration;
            // Speed rises linearly from 0 to 18 over 0.4 s, so it is 9 at 0.2 s. Lerp clamps the
            // ratio, so after that the speed stays at 18.
            moveSpeed = Mathf.Lerp(0, maxSpeed, ratio);
            transform.position += dir * Time.fixedDeltaTime * moveSpeed;
            yield return wait;
        }
    }

    private void SpawnSplash() {
        GameObject explosionObj;
        if (ObjectPoolManager.TryGetNextObject("Explosion",transform.position, Quaternion.identity, out explosionObj))
        {
            // The scale is reset because pooled explosions may come back with a changed scale.
            explosionObj.transform.localScale = Vector3.one;
            PlayerAttack attack = explosionObj.GetComponent<PlayerAttack>();
            attack.damage = damage;
        }
    }

    private void SelfDisable()
    {
        gameObject.SetActive(false);
    }

    private void OnTriggerEnter2D(Collider2D col) {
        SpawnSplash();
        gameObject.SetActive(false);
    }
}
