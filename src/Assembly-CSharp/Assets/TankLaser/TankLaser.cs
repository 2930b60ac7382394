/*
 * Draws a laser beam with two LineRenderers and reports which enemies it touches. ReadyLaser hides
 * the end markers and the second segment and collapses the main line. SetLaserPositionPass runs
 * the beam up to the first wall and returns every enemy along that path. SetLaserPosition stops at
 * the first enemy or wall and, for grade 1, bounces once off the hit surface to draw a second
 * segment. Both methods set the texture tiling from the beam's length, and Update scrolls the
 * shared material so the beam appears to flow.
 */
using System.Collections.Generic;
using UnityEngine;

public class TankLaser : MonoBehaviour
{
    [SerializeField]
    private LineRenderer line;
    [SerializeField]
    private LineRenderer line2;
    [SerializeField]
    private Transform beamStart;
    [SerializeField]
    private Transform beamEnd;
    [SerializeField]
    private Transform beamEnd2;
    public float textureScrollSpeed = 8f;
    public float textureLengthScale = 3f;

    /// <summary>
    /// Puts the beam's start at the given point and collapses the main line to the origin, so
    /// nothing shows until a Set method runs.
    /// </summary>
    public void ReadyLaser(Vector3 start)
    {
        beamEnd.gameObject.SetActive(false);
        beamEnd2.gameObject.SetActive(false);
        line2.gameObject.SetActive(false);
        beamStart.transform.position = start;
        line.SetPosition(0, Vector3.zero);
        line.SetPosition(1, Vector3.zero);
    }

    public EnemyBase[] SetLaserPositionPass(Vector3 start, Vector3 dir,int grade)
    {
        List<EnemyBase> damagedList = new List<EnemyBase>();
        beamEnd.gameObject.SetActive(true);
        line.sortingLayerID = SortingLayer.NameToID("Particle");
        textureScrollSpeed = 2.4f;
        // Flattens the start onto the z = 0 plane so the beam lies in the 2D play plane.
        start.z = 0;
        if(grade == 0)
        {
            line.SetVertexCount(2);
        }
        else if(grade == 1)
        {
            line2.SetVertexCount(2);
        }
        line.SetPosition(0, start);
        Vector2 endPoint = Vector2.zero;
        // Only walls are tested here; the wall distance then caps the enemy sweep below.
        RaycastHit2D hitWall = Physics2D.Raycast(start, dir, Mathf.Infinity, LayerMask.GetMask("Wall") );
        // The sweep is a circle of radius 1 whose length stops at the wall, so enemies behind a
        // wall are not returned; with no wall it is unbounded.
        var hits = Physics2D.CircleCastAll(start, 1f, dir, hitWall.collider != null ? hitWall.distance : Mathf.Infinity, LayerMask.GetMask("Enemy","EnemySpider"));
        foreach(var hit in hits)
        {
            EnemyBase enemy = hit.transform.GetComponent<EnemyBase>();
            if(enemy != null)
            {
                damagedList.Add(enemy);
            }
        }
        if(hitWall.collider != null)
        {
            endPoint = hitWall.point;
            beamEnd.transform.position = endPoint;
            line.SetPosition(1, endPoint);

        }
        else
        {
            // With no wall in the way, the beam ends 100 times dir away from this object's own
            // position.
            endPoint = base.transform.position + dir * 100f;
            beamEnd.transform.position = endPoint;
            line.SetPosition(1, endPoint);
        }
        var dist = Vector3.Distance(start, endPoint);
        // This sets the texture to repeat once per textureLengthScale units; for example, a
        // 12-unit beam with a scale of 3 tiles the texture 4 times. Because the material is
        // shared, every renderer using it picks up this change.
        line.sharedMaterial.mainTextureScale = new Vector2(dist / textureLengthScale, 1);
        return damagedList.ToArray();

    }

    public EnemyBase[] SetLaserPosition(Vector3 start, Vector3 dir, int grade)
    {
        List<EnemyBase> damagedList = new List<EnemyBase>();
        beamEnd.gameObject.SetActive(true);
        line.sortingLayerID = SortingLayer.NameToID("Particle");
        line2.sortingLayerID = SortingLayer.NameToID("Particle");
        textureScrollSpeed = 2.4f;
        start.z = 0;
        if (grade == 0)
        {
            line.SetVertexCount(2);
        }
        else if (grade == 1)
        {
            line2.SetVertexCount(2);
        }
        line.SetPosition(0, start);
        Vector2 endPoint = Vector2.zero;
        // A thin cast (radius 0.15) over enemies and walls together, so the beam ends at whatever
        // it meets first.
        var hit = Physics2D.CircleCast(start, 0.15f, dir, Mathf.Infinity, LayerMask.GetMask("Enemy", "Wall", "EnemySpider"));
        if (hit.collider != null)
        {
            Vector3 hitPos = hit.point;
            EnemyBase enemy = hit.collider.GetComponent<EnemyBase>();
            if (enemy != null)
            {
                damagedList.Add(enemy);
            }
            endPoint = hitPos;
            beamEnd.transform.position = endPoint;
            line.SetPosition(1, endPoint);

            if(grade == 1)
            {
                // The first collider is switched off during the bounce cast, because that cast
                // starts on its surface and would hit it again at once; it is turned back on
                // straight after.
                hit.collider.enabled = false;
                // Mirrors the incoming direction about the hit surface's normal to get the bounce
                // direction.
                Vector2 newDir = Vector2.Reflect(dir, hit.normal);
                var hit2 = Physics2D.CircleCast(hit.point, 0.15f, newDir, Mathf.Infinity, LayerMask.GetMask("Enemy", "Wall", "EnemySpider"));
                hit.collider.enabled = true;
                if (hit2.collider != null)
                {
                    Vector3 hitPos2 = hit2.point;
                    line2.gameObject.SetActive(true);
                    line2.SetPosition(0, endPoint);
                    line2.SetPosition(1, hitPos2);
                    beamEnd2.gameObject.SetActive(true);
                    beamEnd2.transform.position = hitPos2;
                    EnemyBase enemy2 = hit2.collider.GetComponent<EnemyBase>();
                    if (enemy2 != null)
                    {
                        damagedList.Add(enemy2);
                    }
                    // The second segment gets its own tiling, measured from the bounce point.
                    var dist2 = Vector3.Distance(endPoint, hitPos2);
                    line2.sharedMaterial.mainTextureScale = new Vector2(dist2 / textureLengthScale, 1);
                }
                else
                {
                    // If the bounce hits nothing, the second segment and its end marker are
                    // hidden.
                    line2.gameObject.SetActive(false);
                    beamEnd2.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            endPoint = base.transform.position + dir * 100f;
            beamEnd.transform.position = endPoint;
            line.SetPosition(1, endPoint);
        }
        var dist = Vector3.Distance(start, endPoint);
        line.sharedMaterial.mainTextureScale = new Vector2(dist / textureLengthScale, 1);
        return damagedList.ToArray();

    }
    // Update is called once per frame
    void Update()
    {
        if (line == null) return;
        
        // Lowering the offset each frame scrolls the texture along the line; at the 2.4 speed set
        // by the Set methods, it moves 2.4 texture units per second.
        line.sharedMaterial.mainTextureOffset -= new Vector2(Time.deltaTime * textureScrollSpeed, 0);
    }
}
