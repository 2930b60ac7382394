/*
 * Drives a spider enemy that crawls along the inset walls of the play area and alternates each
 * turn between moving and shooting. Action starts one coroutine per turn and flips isMoveTurn, and
 * each coroutine ends with ActionOver. MoveToTarget picks a point on a neighbouring wall and
 * queues corner waypoints so the path hugs the walls. It then turns toward and drives the
 * rigidbody to each waypoint, and only afterwards stores the new wall in nowPosition. Fire turns
 * toward the player and sends three volleys. The wall and the turn flag round-trip through the
 * extra-data lists, and a collision snaps nowPosition to the nearest wall.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class EnemySpider : EnemyBase
{
    /// <summary>
    /// The values make opposite walls sum to zero. Odd values (TOP, BOTTOM) mark horizontal walls
    /// and even values (LEFT, RIGHT) mark vertical ones; MoveToTarget relies on both facts.
    /// </summary>
    public enum SpiderPos
    {
        TOP = 1,
        BOTTOM = -1,
        LEFT = -2,
        RIGHT = 2
    }
    #region Value
    [SerializeField]
    private GameObject projectileSpiderSrc;
    [SerializeField]
    private Transform[] shootDirs;
    [SerializeField]
    private Animator legAnim;
    [SerializeField]
    private Animator headAnim;

    /// <summary>
    /// Wall coordinates, set in Start as the map edges pulled in by radius. For example, Right =
    /// 5.06 - 0.4 = 4.66 and Bottom = -3.083 + 0.4 = -2.683.
    /// </summary>
    float Left;
    float Right;
    float Bottom;
    float Top;
    public SpiderPos nowPosition;

    /// <summary>
    /// True means the next Action shoots. Action flips it after starting each turn.
    /// </summary>
    bool isMoveTurn;

    /// <summary>
    /// Projectiles held for release at the start of Fire. Fire pairs entry i with shootDirs[i], so
    /// the list can hold at most shootDirs.Length items.
    /// </summary>
    private List<EnemyProjectile> projectileList = new List<EnemyProjectile>();
    private float moveSpeed = 4;
    private float radius = 0.4f;
    #endregion
    #region Public Method
    public override void Action()
    {
        if (isMoveTurn)
        {
            StartCoroutine(Fire());
        }
        else
        {
            // Started by its string name so that CollisionAction can stop it by the same name.
            StartCoroutine("MoveToTarget");
        }

        isMoveTurn = !isMoveTurn;
    }
    #endregion


    #region Private Method
    protected override void Start()
    {
        base.Start();
        Left = -5.06f + radius;
        Bottom = -3.083f + radius;
        Top = 3.8f - radius;
        Right = 5.06f - radius;
    }

    private IEnumerator MoveToTarget()
    {
        WaitForFixedUpdate wait = new WaitForFixedUpdate();
        Vector3 target = Vector3.zero;

        SpiderPos nextPos = SpiderPos.LEFT;
        while (true)
        {
            // The integer Random.Range excludes its max, so rand is 0 to 3. Each case picks one
            // wall and a random point along it.
            int rand = Random.Range(0, 4);
            switch (rand)
            {
                case 0:
                    target = new Vector3(Left, Random.Range(Top, Bottom));
                    nextPos = SpiderPos.LEFT;
                    break;
                case 1:
                    target = new Vector3(Random.Range(Left, Right), Bottom);
                    nextPos = SpiderPos.BOTTOM;
                    break;
                case 2:
                    target = new Vector3(Random.Range(Left, Right), Top);
                    nextPos = SpiderPos.TOP;
                    break;
                case 3:
                    target = new Vector3(Right, Random.Range(Top, Bottom));
                    nextPos = SpiderPos.RIGHT;
                    break;
            }
            // Retries until the wall is neither the current one nor the opposite one (the sum of
            // the two values is zero). Only a neighbouring wall gets through.
            if (nowPosition != nextPos && (int)nextPos + (int)nowPosition != 0)
            {
                break;
            }
        }



        Queue<Vector3> movePosQueue = new Queue<Vector3>();
        if ((int)nextPos + (int)nowPosition != 0)
        {
            // On TOP or BOTTOM, the spider walks along its own wall to the corner on the target's
            // side. For example, on TOP at x = 2 heading for the LEFT wall, 2 > Left, so it queues
            // (Left, Top) and then the target.
            if ((int)nowPosition % 2 != 0)
            {
                if (transform.position.x > target.x)
                {
                    if ((int)nowPosition < 0)
                    {
                        movePosQueue.Enqueue(new Vector3(Left, Bottom));
                    }
                    else
                    {
                        movePosQueue.Enqueue(new Vector3(Left, Top));
                    }
                }
                else
                {
                    if ((int)nowPosition < 0)
                    {
                        movePosQueue.Enqueue(new Vector3(Right, Bottom));
                    }
                    else
                    {
                        movePosQueue.Enqueue(new Vector3(Right, Top));
                    }
                }
            }
            else
            {
                // On LEFT or RIGHT, the corner keeps the current wall's x and takes Bottom or Top
                // depending on whether the target is below or above.
                if (transform.position.y > target.y)
                {
                    if ((int)nowPosition < 0)
                    {
                        movePosQueue.Enqueue(new Vector3(Left, Bottom));
                    }
                    else
                    {
                        movePosQueue.Enqueue(new Vector3(Right, Bottom));
                    }
                }
                else
                {
                    if ((int)nowPosition < 0)
                    {
                        movePosQueue.Enqueue(new Vector3(Left, Top));
                    }
                    else
                    {
                        movePosQueue.Enqueue(new Vector3(Right, Top));
                    }
                }
            }
            movePosQueue.Enqueue(target);
        }
        else
        {
            // For opposite walls, the path runs to the corner on the current wall, then along one
            // side wall to the corner on the far wall, then to the target.
            if ((int)nowPosition % 2 != 0)
            {

                float posX;
                float xPre;
                float xPost;
                if (transform.position.x > target.x)
                {
                    posX = Right;
                }
                else
                {
                    posX = Left;
                }
                if ((int)nowPosition < 0)
                {
                    xPre = Bottom;
                    xPost = Top;
                }
                else
                {
                    xPre = Top;
                    xPost = Bottom;
                }

                movePosQueue.Enqueue(new Vector3(posX, xPre));
                movePosQueue.Enqueue(new Vector3(posX, xPost));
                movePosQueue.Enqueue(target);
            }
            else
            {
                float posY;
                float yPre;
                float yPost;
                if (transform.position.y > target.y)
                {
                    posY = Bottom;
                }
                else
                {
                    posY = Top;
                }
                if ((int)nowPosition < 0)
                {
                    yPre = Left;
                    yPost = Right;
                }
                else
                {
                    yPre = Right;
                    yPost = Left;
                }

                movePosQueue.Enqueue(new Vector3(yPre, posY));
                movePosQueue.Enqueue(new Vector3(yPost, posY));
                movePosQueue.Enqueue(target);

            }
        }



        // Each waypoint is handled in two phases: rotate in place and pause, then drive to it.
        while (movePosQueue.Count > 0)
        {
            Vector3 nowTarget = movePosQueue.Dequeue();
            headAnim.Play("Idle");
            legAnim.Play("Move");
            // dir is reversed so that the angle below turns transform.up to point along dir, away
            // from the waypoint. For a waypoint straight to the right, dir = (-1, 0) and Atan2(0,
            // 1) = 0. Adding 90 gives a z of 90, whose up vector is (-1, 0).
            Vector3 dir = nowTarget - transform.position;
            dir = -1f * dir;
            dir.z = 0;

            dir = dir.normalized;
            float targetAngle = Mathf.Atan2(-dir.y, -dir.x);
            float startAngle = transform.rotation.eulerAngles.z;
            targetAngle *= Mathf.Rad2Deg;
            targetAngle += 90f;
            // eulerAngles.z lies in 0 to 360, while targetAngle lies in -90 to 270. Shifting by
            // 360 when they differ by more than 260 keeps Lerp from spinning the long way. For
            // example, start 350 and target -80 give a gap of 430, so the target becomes 280.
            float gap = startAngle - targetAngle;
            if (gap < -260)
            {
                targetAngle -= 360;
            }
            else if (gap > 260)
            {
                targetAngle += 360;
            }
            Vector3 startDir = transform.up;
            float totalTime = 0;
            float duration = 0.4f;
            float angle = Vector3.Angle(startDir, dir);
            // Turns of more than 100 degrees get twice the time, 0.8 s instead of 0.4 s.
            if (angle > 100)
            {
                duration *= 2f;
            }

            while (true)
            {
                totalTime += Time.deltaTime;
                float ratio = totalTime / duration;
                // Mathf.Lerp clamps ratio, so the last frame lands exactly on targetAngle.
                transform.rotation = Quaternion.Euler(0, 0, Mathf.Lerp(startAngle, targetAngle, ratio));
                if (ratio >= 1f)
                {
                    break;
                }
                yield return null;
            }

            legAnim.Play("Idle");
            yield return new WaitForSeconds(0.3f);
            legAnim.Play("Move");
            headAnim.Play("Move");


            while (true)
            {
                // Copying z makes only the planar distance count.
                nowTarget.z = transform.position.z;
                dir = nowTarget - transform.position;
                dir.z = 0;
                float dist = dir.magnitude;

                // When less than one fixed step of travel remains (for example 4 × 0.02 = 0.08
                // units), it moves one last step and then stops. This avoids overshooting back and
                // forth around the waypoint.
                if (dist < moveSpeed * Time.fixedDeltaTime)
                {
                    rigidbody2D.velocity = dir.normalized * moveSpeed;
                    yield return wait;
                    rigidbody2D.velocity = Vector2.zero;
                    break;
                }


                rigidbody2D.velocity = dir.normalized * moveSpeed;
                yield return wait;
            }

            legAnim.Play("Idle");
            headAnim.Play("Idle");
            yield return new WaitForSeconds(0.2f);
        }
        // The wall changes only after the whole path, so a move stopped early keeps the old value
        // unless CollisionAction sets it.
        nowPosition = nextPos;

        ActionOver();
    }


    /// <summary>
    /// Spawns one projectile at every shootDirs transform, gives it MyDamage and launches it along
    /// that transform's up axis.
    /// </summary>
    private void Shoot()
    {
        for (int i = 0; i < shootDirs.Length; i++)
        {
            GameObject projectileObj = GameObject.Instantiate(projectileSpiderSrc, shootDirs[i].position, Quaternion.identity);
            EnemyAttack enemyAttack = projectileObj.GetComponent<EnemyAttack>();
            enemyAttack.damage = MyDamage;
            EnemyProjectile projectile = projectileObj.GetComponent<EnemyProjectile>();
            projectile.Fire(shootDirs[i].up, 0f);
        }
    }

    /// <summary>
    /// Removes any projectiles still held in projectileList when the spider dies.
    /// </summary>
    protected override void DieBefore()
    {
        for (int i = 0; i < projectileList.Count; i++)
        {
            Destroy(projectileList[i].gameObject);
        }
    }
    private IEnumerator Fire()
    {
        // The aim point is the player's position, jittered by up to 1.5 units on each axis.
        Vector3 nowTarget = GameLogic.Instance.NowPlayerTrans.position + new Vector3(Random.Range(-1.5f, 1.5f), Random.Range(1.5f, -1.5f), 0);

        legAnim.Play("Move");
        Vector3 dir = nowTarget - transform.position;
        dir = -1f * dir;
        dir.z = 0;

        dir = dir.normalized;
        float targetAngle = Mathf.Atan2(-dir.y, -dir.x);
        float startAngle = transform.rotation.eulerAngles.z;
        targetAngle *= Mathf.Rad2Deg;
        targetAngle += 90f;
        float gap = startAngle - targetAngle;
        if (gap < -260)
        {
            targetAngle -= 360;
        }
        else if (gap > 260)
        {
            targetAngle += 360;
        }
        Vector3 startDir = transform.up;
        float totalTime = 0;
        float duration = 0.3f;
        float angle = Vector3.Angle(startDir, dir);
        if (angle > 100)
        {
            duration *= 2f;
        }

        while (true)
        {
            totalTime += Time.deltaTime;
            float ratio = totalTime / duration;
            transform.rotation = Quaternion.Euler(0, 0, Mathf.Lerp(startAngle, targetAngle, ratio));
            if (ratio >= 1f)
            {
                break;
            }
            yield return null;
        }

        // Releases the held projectiles along the matching shootDirs before the volleys, then
        // empties the list.
        for (int i = 0; i < projectileList.Count; i++)
        {
            projectileList[i].collider2D.enabled = true;
            projectileList[i].Fire(shootDirs[i].up, 0.3f);
        }
        projectileList.Clear();

        legAnim.Play("Idle");
        yield return new WaitForSeconds(0.2f);
        // Fires three volleys 0.6 s apart. Play with normalized time 0 restarts the Attack clip on
        // layer 0 for each volley.
        for (int i = 0; i < 3; i++)
        {
            Shoot();
            headAnim.Play("Attack", 0, 0);
            yield return new WaitForSeconds(0.6f);
        }
        headAnim.Play("Idle");
        ActionOver();

    }

    /// <summary>
    /// Reads the pair that GetExtraData writes: index 0 is the SpiderPos value, and index 1 is 0
    /// when the next turn shoots.
    /// </summary>
    public override void SetExtraData(ref List<float> extraList)
    {
        if (extraList.Count < 1)
        {
            return;
        }
        nowPosition = (SpiderPos)(int)extraList[0];
        if ((int)extraList[1] == 0)
        {
            isMoveTurn = true;
        }
        else
        {
            isMoveTurn = false;
        }
    }

    /// <summary>
    /// Writes the wall as its enum value (for example LEFT as -2), then 0 or 1 for isMoveTurn true
    /// or false.
    /// </summary>
    public override void GetExtraData(ref List<float> extraList)
    {
        extraList.Add((float)nowPosition);
        if (isMoveTurn)
        {
            extraList.Add(0);
        }
        else
        {
            extraList.Add(1);
        }
    }

    public override void GetExtraDataInGame(ref List<float> list)
    {
        GetExtraData(ref list);
    }

    public override void SetExtraDataInGame(ref List<float> list)
    {
        SetExtraData(ref list);
    }
    /// <summary>
    /// Ends a move turn early. After the hit it stops the name-started coroutine and takes the wall
    /// nearest the current position as nowPosition.
    /// </summary>
    protected override void CollisionAction(Collision2D other)
    {
        HitPlayer(other, MyDamage);
        StopCoroutine("MoveToTarget");
        rigidbody2D.velocity = Vector2.zero;
        Vector3 pos = transform.position;
        // side is true when a vertical wall is nearer than a horizontal one. At (4, 0), the x gaps
        // are 8.66 and 0.66 and the y gaps are 2.683 and 3.4. So side is true, and because 0.66 is
        // the smaller x gap the wall is RIGHT.
        bool side = Mathf.Min(pos.x - Left, Right - pos.x) < Mathf.Min(pos.y - Bottom, Top - pos.y);
        nowPosition = side ? (pos.x - Left < Right - pos.x ? SpiderPos.LEFT : SpiderPos.RIGHT) : (pos.y - Bottom < Top - pos.y ? SpiderPos.BOTTOM : SpiderPos.TOP);
        ActionOver();
    }
    #endregion
}
