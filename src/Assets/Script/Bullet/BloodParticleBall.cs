/*
 * Moves one blood ball. It flies straight along the direction given to Fire, then after the delay
 * turns toward the target every frame while speeding up. It destroys itself once it is within 0.1
 * units of the target on the XY plane. Awake picks a random starting speed between 2 and 6, and
 * nothing moves until Fire starts the coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class BloodParticleBall : MonoBehaviour
{
    [HideInInspector] public Transform transform;
    private Transform targetTrans;

    [SerializeField] private SpriteRenderer sr;
    private float speed = 4;

    private void Awake()
    {
        transform = GetComponent<Transform>();
        speed = Random.Range(2f, 6f);
    }

    public void Fire(Vector3 dir, float delay, Transform target)
    {
        transform.up = dir;
        targetTrans = target;
        StartCoroutine(Move(delay));
        sr.DOColor(new Color(1, 0.13f, 0.13f, 0.66f), 0.5f);
    }

    IEnumerator Move(float delay)
    {
        float totalTime = 0;
        while (true)
        {
            // Speed grows by 5 per second, so a ball starting at 4 moves at about 9 after one
            // second.
            speed += Time.deltaTime * 5;
            totalTime += Time.deltaTime;
            transform.Translate(speed * Time.deltaTime * transform.up);
            Vector3 targetPos = targetTrans.position;
            targetPos.z = 0;

            Vector3 myPos = transform.position;
            myPos.z = 0;
            Vector3 dir = targetPos - myPos;
            float dist = dir.magnitude;

            // Inside 0.3 units the ball is pointed straight at the target instead of being slerped
            // toward it.
            if (dist < 0.3f)
            {
                transform.up = dir;
            }

            if (dist < 0.1f)
            {
                break;
            }

            if (totalTime > delay)
            {
                transform.up = Vector3.Slerp(transform.up, dir.normalized, Time.deltaTime * Random.Range(3f,20f));
            }

            yield return null;
        }

        Destroy(this.gameObject);
    }
}
