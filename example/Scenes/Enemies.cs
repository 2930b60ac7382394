// The enemy prefabs the enemy data points at: one per EEnemy, the class of the same name on a body with the "Model" child
// the base class looks for, a collider, a rigidbody, the "Enemy" tag and layer, and the effects its attack instantiates.
using System;
using UnityEngine;
using static Example.Kit;

namespace Example
{
    public static class Enemies
    {
        public static GameObject Prefab(EEnemy id)
        {
            GameObject go = Kit.Prefab("Enemy" + id, true);
            go.tag = "Enemy";
            go.layer = LayerMask.NameToLayer("Enemy");
            Rigidbody2D body = go.AddComponent<Rigidbody2D>();
            body.drag = 2f;
            go.AddComponent<BoxCollider2D>().size = new Vector2(0.7f, 0.7f);
            GameObject model = Obj("Model", go.transform);
            Obj("Sprite", model.transform).AddComponent<SpriteRenderer>();
            Obj("ice", go.transform, false).AddComponent<SpriteRenderer>();
            var enemy = (EnemyBase)go.AddComponent(Type.GetType("Enemy" + id + ", Assembly-CSharp"));
            if (id == EEnemy.Normal || id == EEnemy.Fire) Set(enemy, "attackEffect", Attack("EnemyAttack" + id, new Vector2(0.7f, 0.8f)));
            Blanks(enemy, "rigidbody2D", "transform");
            return go;
        }

        // A trigger that hurts the ball it touches, gone after a moment.
        public static GameObject Attack(string name, Vector2 size)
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
    }
}
