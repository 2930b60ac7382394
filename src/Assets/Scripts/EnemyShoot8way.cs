/*
 * The same parked-projectile cycle as the four-way shooter, with eight slots and three
 * front-facing sprite variants. On death it also summons the enemy type spawnAfterDie in its
 * place. Spawn fills projectileList in shootDirs order, and Fire releases the projectiles pairwise
 * by index and clears the list. After 0.8 s, Spawn refills the list before ActionOver is called.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyShoot8way : EnemyBase
{
    [SerializeField]
    private GameObject proejctileFaceSrc;

    [SerializeField]
    private GameObject proejctileFace2Src;

    [SerializeField]
    private GameObject proejctileFace3Src;


    [SerializeField]
    private GameObject proejctileBackSrc;

    [SerializeField]
    private EEnemy spawnAfterDie;

    [SerializeField]
    private Transform[] shootDirs;

    List<EnemyProjectile> projectileList = new List<EnemyProjectile>();

    public override void Action()
    {
        StartCoroutine(Fire());
    }

    protected override void Start()
    {
        base.Start();

        Spawn();

    }

    void Spawn()
    {
        for (int i = 0; i < shootDirs.Length; i++)
        {
            GameObject projectileSrc = null;
            // Slot index i maps to Direction in declaration order, so shootDirs must be laid out
            // as Top, Bottom, Right, Left, TopRight, TopLeft, BottomLeft, ButtomRight for the
            // sprites to match.
            switch ((Direction)i)
            {
                case Direction.Top:
                case Direction.Left:
                case Direction.ButtomRight:
                    projectileSrc = proejctileBackSrc;
                    break;
                case Direction.Bottom:
                case Direction.Right:
                    projectileSrc = proejctileFaceSrc;
                    break;
                case Direction.TopLeft:
                case Direction.BottomLeft:
                    projectileSrc = proejctileFace2Src;
                    break;
                case Direction.TopRight:
                    projectileSrc = proejctileFace3Src;
                    break;

                default:
                    break;
            }
            GameObject obj = Instantiate<GameObject>(projectileSrc, shootDirs[i].position, Quaternion.identity, this.transform);
            EnemyAttack attack = obj.GetComponent<EnemyAttack>();
            attack.damage = MyDamage;
            var proj = obj.GetComponent<EnemyProjectile>();
            proj.collider2D.enabled = false;

            var scale = Vector3.one;
            switch (i)
            {
                // Right and BottomLeft reuse sprites drawn for the other side, so their x scale
                // ends at -1 after the 0.3 s grow-in.
                case (int)Direction.Right:
                case (int)Direction.BottomLeft:
                    scale = new Vector3(-1, 1, 1);
                    break;
            }
            obj.transform.localScale = Vector3.zero;
            obj.transform.DOScale(scale, 0.3f);
            projectileList.Add(proj);

        }
    }

    protected override void DieBefore()
    {
        // Parked projectiles die with the enemy. Ones already fired are not in the list, so they
        // stay.
        for (int i = 0; i < projectileList.Count; i++)
        {
            Destroy(projectileList[i].gameObject);
        }
        // The follow-up enemy appears at this position with half of this enemy's max HP,
        // registered with the same managers as other spawned enemies.
        EnemyData enemyData = EnemyDataManager.Instance.GetEnemyData(spawnAfterDie);
        GameObject enemyObj = GameObject.Instantiate<GameObject>(enemyData.enemyPrefabSrc, this.transform.position, Quaternion.identity);
        EnemyBase enemy = enemyObj.GetComponent<EnemyBase>();
        EnemySpawnManager.Instance.AddEnemiesList(enemy);
        EnemiesPositionHelper.Instance.AddNewEnemy(enemy);
        enemy.SetHp(myHpMax / 2);

    }

    IEnumerator Fire()
    {
        for (int i = 0; i < projectileList.Count; i++)
        {
            // Detaches each projectile, enables its collider and fires it along the matching
            // slot's up axis. The list index equals the shootDirs index only because Spawn added
            // them in order.
            projectileList[i].transform.SetParent(null);
            projectileList[i].collider2D.enabled = true;
            projectileList[i].Fire(shootDirs[i].up, 0.3f);
        }
        projectileList.Clear();

        // New projectiles appear only after 0.8 s. ActionOver comes after the refill, so the next
        // action starts with a full set.
        yield return new WaitForSeconds(0.8f);

        Spawn();

        ActionOver();
    }

    public override void SetExtraData(ref List<float> extraList)
    {

    }

    public override void GetExtraData(ref List<float> list)
    {

    }

    public override void GetExtraDataInGame(ref List<float> list)
    {

    }

    public override void SetExtraDataInGame(ref List<float> list)
    {

    }

    protected override void CollisionAction(Collision2D other)
    {

    }


    enum Direction
    {
        Top,
        Bottom,
        Right,
        Left,
        TopRight,
        TopLeft,
        BottomLeft,
        ButtomRight
    }
}
