/*
 * Fire grants 1 + grade teleports. Each Wall contact with a mostly horizontal normal spends one,
 * mirrors the ball's x across 0 and moves it 0.3 inward, so 2.5 becomes −2.2. It also reverses the
 * ball's horizontal velocity.
 */
using UnityEngine;

public class Weapon_Teleport : WeaponBase
{
    private int teleportCount;

    public override void Fire(float strength, Vector3 normalVec, Vector3 controlVec)
    {
        teleportCount = 1 + myData.grade;
    }

    protected override void CollisionAction(Collision2D col)
    {
        if (teleportCount <= 0 || col.gameObject.layer != LayerMask.NameToLayer("Wall"))
            return;

        Vector2 normal = col.contacts[0].normal;
        if (Mathf.Abs(normal.x) <= Mathf.Abs(normal.y))
            return;

        teleportCount--;

        Vector3 pos = myBall.transform.position;
        pos.x = -pos.x + (pos.x > 0 ? 0.3f : -0.3f);
        myBall.transform.position = pos;

        Vector2 velocity = myBall.rigidbody2D.velocity;
        velocity.x = -velocity.x;
        myBall.rigidbody2D.velocity = velocity;
    }
}
