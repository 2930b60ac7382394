/*
 * Once Fire is called, moves its object along its own up axis every frame at speedPerSec units per
 * second, with no end condition.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GoFoward : MonoBehaviour
{

    /// <summary>
    /// Hides Component.transform with a value cached in Awake.
    /// </summary>
    [HideInInspector]
    new public Transform transform;

    float speedPerSec = 5f;

    private void Awake()
    {
        transform = GetComponent<Transform>();
    }
    /// <summary>
    /// Each call starts another Move loop, and every running loop reads the same shared speed.
    /// </summary>
    public void Fire(float speedPerSec = 5f)
    {
        this.speedPerSec = speedPerSec;
        StartCoroutine(Move());
    }

    private IEnumerator Move()
    {
        while (true)
        {
            transform.position += transform.up * Time.deltaTime * speedPerSec;
            yield return null;
        }
    }
}
