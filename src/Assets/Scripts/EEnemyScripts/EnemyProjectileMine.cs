/*
 * When a BallBase enters its trigger, stops the ball, tweens it onto the mine over 0.1 s, spawns
 * particleSrc tilted -60 degrees on x, then destroys itself.
 */
using UnityEngine;
using DG.Tweening;
public class EnemyProjectileMine : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        BallBase ball = other.GetComponent<BallBase>();
        if (ball == null) return;
        ball.rigidbody2D.velocity = Vector2.zero;
        ball.transform.DOMove(transform.position,0.1f);
        Instantiate(particleSrc,transform.position,Quaternion.Euler(-60,0,0));

        Destroy(gameObject);
    }
    [SerializeField]
    private GameObject particleSrc;
}
