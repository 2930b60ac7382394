/*
 * Drives an enemy that, each turn, drops a mine where it stands, turns toward a random point
 * inside the map and walks toward it for a limited time. The turn then ends with ActionOver. Every
 * mine goes into projectileList so that DieBefore can remove the ones still alive. The enemy keeps
 * no extra data, so its save and in-game data methods read and write nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class EnemySpiderMine : EnemyBase
{
    #region Value
    [SerializeField]
    private Transform[] shootDirs;
    [SerializeField]
    private Animator legAnim;
    [SerializeField]
    private Animator headAnim;
    [SerializeField]
    private GameObject mineSrc;

    private List<GameObject> projectileList = new List<GameObject>();
    private float moveSpeed = 5;
    private float radius = 0.4f;
    #endregion
    #region Public Method
    public override void Action()
    {
        // Started by name so that CollisionAction can stop it with the same string.
        StartCoroutine("SetMineAndMove");
    }
    #endregion
    #region Private Method

    private IEnumerator SetMineAndMove()
    {
        WaitForFixedUpdate wait = new WaitForFixedUpdate();
        Vector3 target = Vector3.zero;

        headAnim.Play("MineSet");
        GameObject obj = GameObject.Instantiate(mineSrc, transform.position, Quaternion.identity);
        projectileList.Add(obj);
        var attack = obj.GetComponent<EnemyAttack>();
        // Each mine deals half of this enemy's damage.
        attack.damage = MyDamage / 2;
        yield return new WaitForSeconds(0.6f);

        float offset = 1.3f;

        // The destination can be anywhere inside the map bounds, kept 1.3 units away from each
        // edge.
        Vector3 nowTarget = new Vector3(Random.Range(ConstValue.MapSizeMinX + offset, ConstValue.MapSizeMaxX - offset), Random.Range(ConstValue.MapSizeMinY + offset, ConstValue.MapSizeMaxY - offset));

        headAnim.Play("Idle");
        legAnim.Play("Move");
        Vector3 dir = nowTarget - transform.position;
        // The same facing math as the spider's: transform.up turns to point away from the
        // destination, taking the short way round.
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
        float duration = 0.4f;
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

        legAnim.Play("Idle");
        yield return new WaitForSeconds(0.3f);
        legAnim.Play("Move");
        headAnim.Play("Move");

        totalTime = 0;
        duration = 1.3f;

        // The walk stops on arrival or after 1.3 s counted in fixed steps, whichever comes first.
        // At 0.02 s per step that is about 65 steps.
        while (true)
        {
            totalTime += Time.fixedDeltaTime;
            if (totalTime >= duration)
            {
                break;
            }

            nowTarget.z = transform.position.z;
            dir = nowTarget - transform.position;
            dir.z = 0;
            float dist = dir.magnitude;

            // Within one step of the destination, it takes a final step and then sets velocity to
            // zero.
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
        ActionOver();
    }

    protected override void DieBefore()
    {
        for (int i = 0; i < projectileList.Count; i++)
        {
            // Unity's bool test skips mines that were already destroyed elsewhere.
            if (projectileList[i])
            {
                Destroy(projectileList[i].gameObject);
            }
        }
        projectileList.Clear();
    }
    public override void SetExtraData(ref List<float> extraList)
    {

    }

    public override void GetExtraData(ref List<float> extraList)
    {

    }
    public override void GetExtraDataInGame(ref List<float> list)
    {

    }

    public override void SetExtraDataInGame(ref List<float> list)
    {

    }
    /// <summary>
    /// Contact stops the turn's coroutine and the motion, then ends the turn at once.
    /// </summary>
    protected override void CollisionAction(Collision2D other)
    {
        HitPlayer(other, MyDamage);
        StopCoroutine("SetMineAndMove");
        rigidbody2D.velocity = Vector2.zero;
        ActionOver();
    }
    #endregion
}
