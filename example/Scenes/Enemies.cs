// The enemy prefabs the enemy data points at: one per EEnemy, the class of the same name on a body with the "Model" child
// the base class looks for, a collider, a rigidbody, the "Enemy" tag and layer, and what its turn follows: the children
// it moves by name, the projectiles and effects it instantiates, its shoot directions in the order it indexes them and
// its animators. The prefab sits at the origin, so the children are placed in the enemy's own space.
using System;
using UnityEngine;
using static Example.Kit;

namespace Example
{
    public static class Enemies
    {
        public static GameObject Prefab(EEnemy id)
        {
            bool boss = id >= EEnemy.Protein;
            GameObject go = Kit.Prefab("Enemy" + id, true);
            go.tag = "Enemy";
            go.layer = LayerMask.NameToLayer("Enemy");
            Rigidbody2D body = go.AddComponent<Rigidbody2D>();
            // the followers push with AddForce(2000) on a body of mass 1: a heavy drag keeps them near their speed of 2
            body.drag = id == EEnemy.Follow || id == EEnemy.BigFollow ? 1000f : 2f;
            go.AddComponent<BoxCollider2D>().size = Vector2.one * (boss ? 1f : 0.7f);
            Transform model = Obj("Model", go.transform).transform;
            Transform sprite = Obj("Sprite", model).AddComponent<SpriteRenderer>().transform;
            Obj("ice", go.transform, false).AddComponent<SpriteRenderer>();
            var e = (EnemyBase)go.AddComponent(Type.GetType("Enemy" + id + ", Assembly-CSharp"));
            e.myType = id;
            switch (id)
            {
                case EEnemy.Normal:
                case EEnemy.Fire:
                    Set(e, "attackEffect", Attack("EnemyAttack" + id, new Vector2(0.7f, 0.8f)));
                    break;
                case EEnemy.Jump:
                    model.gameObject.AddComponent<Animator>();
                    break;
                case EEnemy.Gunner:
                case EEnemy.Gunslinger:
                    Hands(e, model, boss ? 0.75f : 0.5f, boss ? 90f : -90f);
                    if (!boss) break;
                    Set(e, "modelAnim", model.gameObject.AddComponent<Animator>());
                    Transform gun = Child("Shotgun", model, -0.693f, 0.441f, 90f);
                    Set(e, "shotgunTrans", gun);
                    Set(e, "shotgunFireTrans", Child("ShotgunFire", gun, -0.693f, 0.441f, 90f));
                    Set(e, "shotgunPumpTrans", Child("ShotgunPump", gun, -0.693f, 0.2f, 90f));
                    Set(e, "pumpHands", new[] { Child("PumpHand0", gun).gameObject, Child("PumpHand1", gun).gameObject });
                    Set(e, "blackSmokeSrc", Fx("BlackSmoke"));
                    Obj("Shadow", go.transform).AddComponent<SpriteRenderer>();
                    break;
                case EEnemy.Lurker:
                    Set(e, "bodyAnim", model.gameObject.AddComponent<Animator>());
                    Set(e, "projectileSpikeSrc", Shot("EnemySpike", false, 0.25f));
                    break;
                case EEnemy.BigFollow:
                    Set(e, "spawnAfterDie", EEnemy.Follow);
                    Set(e, "spawns", new[] { Child("Spawn0", go.transform, -0.4f), Child("Spawn1", go.transform, 0.4f) });
                    break;
                case EEnemy.Frost:
                    Set(e, "frostParticleSrc", Fx("FrostParticle"));
                    break;
                case EEnemy.Sickle:
                    Transform sickle = Child("Sickle", model, 0.449f, -0.119f);
                    Set(e, "sickleTrans", sickle);
                    Set(e, "sickleSpriteTrans", Obj("SickleSprite", sickle).AddComponent<SpriteRenderer>().transform);
                    Set(e, "weaponCollider", Weapon(sickle, 0.5f));
                    break;
                case EEnemy.Shoot4way:
                case EEnemy.Shoot8way:
                    // the classes' own Direction order: Top, Bottom, Right, Left, TopRight, TopLeft, BottomLeft, ButtomRight
                    float[] angles = { 0f, 180f, -90f, 90f, -45f, 45f, 135f, -135f };
                    Set(e, "shootDirs", Dirs(go.transform, 0.65f, angles, id == EEnemy.Shoot4way ? 4 : 8));
                    foreach (string face in id == EEnemy.Shoot4way ? new[] { "Face", "Back" } : new[] { "Face", "Back", "Face2", "Face3" })
                        Set(e, "proejctile" + face + "Src", Shot("EnemyBullet"));
                    if (id == EEnemy.Shoot8way) Set(e, "spawnAfterDie", EEnemy.Shoot4way);
                    break;
                case EEnemy.UpAndDown:
                    Set(e, "spriteTrans", sprite);
                    break;
                case EEnemy.Whirlwind:
                case EEnemy.WhirlSickle:
                    Transform pivot = Child("WeaponPivot", model);
                    Set(e, "weaponPivotTrans", pivot);
                    Set(e, "weaponCollider", Weapon(Child("Weapon", pivot, 0.55f), 0.45f));
                    if (id == EEnemy.WhirlSickle) break;
                    SpriteRenderer head = Obj("Head", model).AddComponent<SpriteRenderer>();
                    Set(e, "headTrans", head.transform);
                    Set(e, "headRenderer", head);
                    break;
                case EEnemy.Spider:
                case EEnemy.SpiderMine:
                    // the spider turns its back to its target: it shoots and crawls along -up
                    Set(e, "legAnim", Obj("Legs", model).AddComponent<Animator>());
                    Set(e, "headAnim", Obj("Head", model).AddComponent<Animator>());
                    Set(e, "shootDirs", Dirs(go.transform, 0.6f, new[] { 160f, 180f, 200f }, 3));
                    if (id == EEnemy.Spider) Set(e, "projectileSpiderSrc", Shot("EnemyBullet"));
                    else Set(e, "mineSrc", Mine());
                    break;
                case EEnemy.Tombstone:
                    Set(e, "spawnAfterDie", EEnemy.Jump);
                    break;
                case EEnemy.Protein:
                    Set(e, "bodyAnim", model.gameObject.AddComponent<Animator>());
                    Set(e, "rockSrc", Shot("ProteinRock", false, 0.35f));
                    Set(e, "handSrc", Shot("ProteinHand", false, 0.4f));
                    Set(e, "dustSrc", Fx("ProteinDust"));
                    break;
                case EEnemy.Savnock:
                    Set(e, "modelAnim", model.gameObject.AddComponent<Animator>());
                    Set(e, "sicklePivot", Child("SicklePivot", go.transform));
                    Set(e, "ballSrc", Shot("SavnockBall", true, 0.15f, true));
                    Set(e, "sickleSrc", Shot("SavnockSickle", false, 0.3f));
                    Set(e, "novaSrc", Shot("SavnockNova", false, 1.2f));
                    Set(e, "blackSmokeSrc", Fx("BlackSmoke"));
                    break;
            }
            Blanks(e, "rigidbody2D", "transform");
            return go;
        }

        // The arrows at the screen's edge pointing at the enemies out of sight; the enemies that spawn others add theirs.
        public static void PositionHelper(Transform canvas)
        {
            EnemiesPositionHelper helper = UI("EnemiesPositionHelper", canvas).AddComponent<EnemiesPositionHelper>();
            GameObject arrow = Kit.Prefab("EnemyArrow");
            Add<RectTransform>(arrow);
            arrow.AddComponent<UnityEngine.UI.Image>();
            Set(helper, "uiCanvas", canvas.GetComponent<Canvas>());
            Set(helper, "uiSrc", arrow);
        }

        // A trigger that hurts the ball it touches, gone after a moment.
        static GameObject Attack(string name, Vector2 size)
        {
            GameObject go = Kit.Prefab(name, true);
            BoxCollider2D box = go.AddComponent<BoxCollider2D>();
            box.size = size;
            box.isTrigger = true;
            go.AddComponent<Rigidbody2D>().isKinematic = true;
            go.AddComponent<EnemyAttack>();
            go.AddComponent<AutoDestroy>().duration = 0.5f;
            return go;
        }

        // A child placed and turned in the enemy's space (the prefab root sits at the origin).
        static Transform Child(string name, Transform parent, float x = 0f, float y = 0f, float angle = 0f)
        {
            Transform t = Obj(name, parent).transform;
            t.position = new Vector3(x, y, 0f);
            t.rotation = Quaternion.Euler(0f, 0f, angle);
            return t;
        }

        static Transform[] Dirs(Transform parent, float distance, float[] angles, int count)
        {
            var dirs = new Transform[count];
            for (int i = 0; i < count; i++)
            {
                Quaternion turn = Quaternion.Euler(0f, 0f, angles[i]);
                dirs[i] = Child("ShootDir" + i, parent, 0f, 0f, angles[i]);
                dirs[i].position = turn * Vector3.up * distance;
            }
            return dirs;
        }

        // Two hands below the body pointing down while their pivots are turned by +-pivotAngle; each holds its gun.
        static void Hands(EnemyBase e, Transform model, float below, float pivotAngle)
        {
            foreach (string side in new[] { "left", "right" })
            {
                float sign = side == "left" ? -1f : 1f;
                Transform pivot = Child(side + "HandPivot", model, 0.3f * sign, 0f, pivotAngle * -sign);
                Transform hand = Child(side + "Hand", pivot, 0.3f * sign, -below, 180f);
                Set(e, side + "HandPivot", pivot);
                Set(e, side + "Hand", hand);
                Set(e, side + "Gun", Child(side + "Gun", hand, 0.3f * sign, -below, 180f));
            }
            Set(e, "projectileSrc", Shot("EnemyBullet"));
        }

        // The enemies' shots: a trigger hurting the ball, flying when it is an EnemyProjectile. Without a body of their own
        // they touch only bodies (the ball, the enemies), not the walls nor each other; a solid one bounces on its body.
        static GameObject Shot(string name, bool flying = true, float radius = 0.1f, bool solid = false)
        {
            GameObject go = Named(name);
            if (go) return go;
            go = Kit.Prefab(name, true);
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<CircleCollider2D>().radius = radius;
            go.GetComponent<CircleCollider2D>().isTrigger = !solid;
            if (solid) go.AddComponent<Rigidbody2D>();
            go.AddComponent<EnemyAttack>();
            if (flying) go.AddComponent<EnemyProjectile>();
            return go;
        }

        static GameObject Mine()
        {
            GameObject go = Shot("SpiderMineMine", false, 0.3f);
            if (!go.GetComponent<EnemyProjectileMine>()) Set(go.AddComponent<EnemyProjectileMine>(), "particleSrc", Fx("MineParticle"));
            return go;
        }

        // A melee weapon: a trigger on the enemy's body that hurts the ball; the class switches it on for its swing.
        static Collider2D Weapon(Transform t, float size)
        {
            BoxCollider2D box = t.gameObject.AddComponent<BoxCollider2D>();
            box.size = Vector2.one * size;
            box.isTrigger = true;
            t.gameObject.AddComponent<EnemyAttack>();
            return box;
        }

        // a particle that plays where it is made, then goes
        public static GameObject Fx(string name)
        {
            GameObject go = Named(name);
            if (go) return go;
            go = Kit.Prefab(name, true);
            go.AddComponent<ParticleSystem>();
            go.AddComponent<AutoDestroy>().duration = 1f;
            return go;
        }
    }
}
