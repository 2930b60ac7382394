/*
 * Drives one enemy shot. Fire moves it in a straight line each fixed step after an optional delay
 * and destroys it after 4 s. FirePhysics instead gives the Rigidbody2D one impulse and destroys it
 * after 2 s. Entering any trigger spawns the optional particle and destroys the shot at once.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class EnemyProjectile : MonoBehaviour
{
    [HideInInspector]
    public Rigidbody2D rigidbody2D;
    [HideInInspector]
    public Transform transform;
    [HideInInspector]
    public Collider2D collider2D;
    [SerializeField]
    GameObject particleSrc = null;
    [SerializeField]
    float moveSpeed = 3;
    Vector3 fireDir;

    public float MoveSpeed
    {
        get { return moveSpeed; }
        set { moveSpeed = value; }
    }
	void Awake ()
	{
        transform = GetComponent<Transform>();
        collider2D = GetComponent<Collider2D>();
        rigidbody2D = GetComponent<Rigidbody2D>();
    }

    /// <summary>
    /// The 4 s timer starts at this call, so any delay uses up part of the lifetime.
    /// </summary>
    public void Fire(Vector3 dir, float delay)
    {
        fireDir = dir;
        StartCoroutine(FireCoroutine(delay));
        Invoke("SelfDestroy", 4);
    }

    // rigidbody로 그냥 날아감
    public void FirePhysics(Vector3 dir, float power)
    {
        Invoke("SelfDestroy", 2);

        if (rigidbody2D)
        {
            rigidbody2D.AddForce(dir * power, ForceMode2D.Impulse);
        }
    }
    IEnumerator FireCoroutine(float delay)
    {
        var wait = new WaitForFixedUpdate();

        yield return new WaitForSeconds(delay);

        while (true)
        {
            // The step is scaled by fireDir's length: a unit dir with moveSpeed 3 moves 0.06 units
            // per 0.02 s fixed step.
            transform.position += Time.fixedDeltaTime * moveSpeed * fireDir;

            yield return wait;
        }
    }

    void SelfDestroy()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// No filtering by collider: any trigger contact ends the projectile.
    /// </summary>
    void OnTriggerEnter2D(Collider2D col)
    {
        if (particleSrc != null)
            Instantiate(particleSrc, transform.position, Quaternion.identity);

        Destroy(gameObject);
    }
}
