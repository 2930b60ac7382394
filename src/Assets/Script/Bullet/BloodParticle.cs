/*
 * Spawns a ring of blood balls from one point, each launched along its own direction and then
 * steered toward a shared target. Awake builds the direction transforms once and sets the static
 * Instance. Shoot reuses those directions for every burst.
 */
using System.Collections.Generic;
using UnityEngine;

public class BloodParticle : MonoBehaviour
{
    public static BloodParticle Instance;

    private Transform[] shootDir;
    [SerializeField] private GameObject bloodSrc;
    [SerializeField] private Transform target;

    private List<Transform> shootBloodList = new List<Transform>();

    private void Awake()
    {
        Instance = this;

        int count = 10;
        // Ten directions put 36 degrees between neighbours, so the ring covers 0, 36, ... up to
        // 324 degrees about Z.
        float plusDegree = 360f / count;
        shootDir = new Transform[count];
        for (int i = 0; i < count; i++)
        {
            shootDir[i] = new GameObject("shootDir").transform;
            shootDir[i].localRotation = Quaternion.Euler(0, 0, i * plusDegree);
        }
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.A))
        {
            Shoot(transform.position);
        }
    }

    public void Shoot(Vector3 pos)
    {
        transform.position = pos;
        foreach (Transform tr in shootDir)
        {
            // Each ball gets its direction's up vector and a 0.1 second delay before it starts
            // turning toward target.
            GameObject bloodObj = Instantiate(bloodSrc, transform.position, Quaternion.identity);
            BloodParticleBall bloodBall = bloodObj.GetComponent<BloodParticleBall>();
            bloodBall.Fire(tr.up, 0.1f, target);
        }
    }
}
