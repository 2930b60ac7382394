// Stand-in for UnityEngine.Physics2D: plain 2D physics stepped by the engine loop (Engine.Step).
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Physics2D
    {
        public const int DefaultRaycastLayers = -5;

        private const float ContactSkin = 0.01f;
        private const float MaxSubstepMove = 0.05f;
        private const int MaxSubsteps = 32;

        private static Dictionary<Pair, Contact> s_Touching = new Dictionary<Pair, Contact>();

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, 0f, direction, distance, layerMask);
        }

        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, radius, direction, distance, layerMask);
        }

        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            List<RaycastHit2D> hits = CastAll(origin, radius, direction, distance, layerMask);
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        // called by the engine loop at each fixed step
        internal static void Simulate(float deltaTime)
        {
            if (deltaTime <= 0f)
                return;

            List<Rigidbody2D> bodies = CollectDynamicBodies();
            float fastest = 0f;
            foreach (Rigidbody2D body in bodies)
            {
                Vector2 v = body.velocity + body.TakeForce() * deltaTime;
                v *= 1f / (1f + body.drag * deltaTime);
                body.velocity = v;
                // Only the transform turns. Shapes stay axis-aligned in contacts and casts, while
                // Unity collides and casts against the rotated collider.
                if (body.angularVelocity != 0f)
                    body.transform.Rotate(0f, 0f, body.angularVelocity * deltaTime);
                fastest = Mathf.Max(fastest, v.magnitude * deltaTime);
            }
            List<Shape> shapes = CollectShapes();

            int substeps = Mathf.Clamp((int)System.Math.Ceiling(fastest / MaxSubstepMove), 1, MaxSubsteps);
            float dt = deltaTime / substeps;
            Dictionary<Pair, Contact> touching = new Dictionary<Pair, Contact>();

            for (int step = 0; step < substeps; step++)
            {
                foreach (Rigidbody2D body in bodies)
                {
                    Vector2 v = body.velocity;
                    if (v.x != 0f || v.y != 0f)
                        MoveBody(body, v * dt, shapes);
                }
                for (int i = 0; i < shapes.Count; i++)
                {
                    for (int j = i + 1; j < shapes.Count; j++)
                    {
                        if (step == 0 || shapes[i].Moving() || shapes[j].Moving())
                            TestPair(shapes[i], shapes[j], touching, shapes);
                    }
                }
            }

            List<Contact> entered = new List<Contact>();
            List<Pair> exited = new List<Pair>();
            foreach (KeyValuePair<Pair, Contact> pair in touching)
            {
                if (!s_Touching.ContainsKey(pair.Key))
                    entered.Add(pair.Value);
            }
            // Exits are reported only for trigger pairs, and no Stay messages are ever sent. Unity
            // also sends OnTriggerStay2D, OnCollisionStay2D and OnCollisionExit2D.
            foreach (KeyValuePair<Pair, Contact> pair in s_Touching)
            {
                if (pair.Value.trigger && !touching.ContainsKey(pair.Key))
                    exited.Add(pair.Key);
            }
            s_Touching = touching;

            foreach (Contact contact in entered)
            {
                if (contact.trigger)
                {
                    SendTrigger("OnTriggerEnter2D", contact.a, contact.b);
                    SendTrigger("OnTriggerEnter2D", contact.b, contact.a);
                }
                else
                {
                    SendCollision(contact.a, contact.bodyA, contact.b, contact.bodyB, contact.point, -contact.normal);
                    SendCollision(contact.b, contact.bodyB, contact.a, contact.bodyA, contact.point, contact.normal);
                }
            }
            foreach (Pair pair in exited)
            {
                SendTrigger("OnTriggerExit2D", pair.a, pair.b);
                SendTrigger("OnTriggerExit2D", pair.b, pair.a);
            }
        }

        // called by Engine.Reset
        internal static void ResetWorld()
        {
            s_Touching = new Dictionary<Pair, Contact>();
        }

        private static List<Shape> CollectShapes()
        {
            List<Shape> shapes = new List<Shape>();
            foreach (Collider2D collider in Object.FindObjectsOfType<Collider2D>())
            {
                if (!IsLive(collider))
                    continue;
                Shape shape = new Shape();
                shape.collider = collider;
                shape.circle = collider as CircleCollider2D;
                shape.body = collider.attachedRigidbody;
                shape.center = collider.WorldCenter();
                shape.half = collider.WorldHalfExtents();
                shape.radius = shape.circle != null ? shape.circle.WorldRadius() : 0f;
                shapes.Add(shape);
            }
            return shapes;
        }

        private static List<Rigidbody2D> CollectDynamicBodies()
        {
            List<Rigidbody2D> bodies = new List<Rigidbody2D>();
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                // Kinematic bodies are left out, so their velocity never moves them. In Unity a
                // kinematic Rigidbody2D still moves by its velocity, and only forces and
                // collisions leave it alone.
                if (body != null && !body.isKinematic && body.gameObject.activeInHierarchy)
                    bodies.Add(body);
            }
            return bodies;
        }

        private static bool IsLive(Collider2D collider)
        {
            return collider != null && collider.enabled && collider.gameObject.activeInHierarchy;
        }

        private static bool IsDynamic(Rigidbody2D body)
        {
            return body != null && !body.isKinematic;
        }

        private static void MoveBody(Rigidbody2D body, Vector2 delta, List<Shape> shapes)
        {
            body.transform.position += new Vector3(delta.x, delta.y, 0f);
            foreach (Shape shape in shapes)
            {
                if (ReferenceEquals(shape.body, body))
                    shape.center += delta;
            }
        }

        private static void TestPair(Shape sa, Shape sb, Dictionary<Pair, Contact> touching, List<Shape> shapes)
        {
            Rigidbody2D bodyA = sa.body;
            Rigidbody2D bodyB = sb.body;
            if (bodyA == null && bodyB == null)
                return;
            if (ReferenceEquals(bodyA, bodyB))
                return;

            bool trigger = sa.collider.isTrigger || sb.collider.isTrigger;
            bool dynamicA = IsDynamic(bodyA);
            bool dynamicB = IsDynamic(bodyB);
            if (!trigger && !dynamicA && !dynamicB)
                return;

            Manifold m;
            if (!Overlap(sa, sb, out m))
                return;
            if (trigger ? m.penetration <= 0f : m.penetration <= -ContactSkin)
                return;

            Pair key = new Pair(sa.collider, sb.collider);
            if (!touching.ContainsKey(key))
            {
                Contact contact = new Contact();
                contact.a = sa.collider;
                contact.b = sb.collider;
                contact.bodyA = bodyA;
                contact.bodyB = bodyB;
                contact.trigger = trigger;
                contact.point = m.point;
                contact.normal = m.normal;
                touching.Add(key, contact);
            }
            if (trigger || m.penetration <= 0f)
                return;

            bool movingA = dynamicA && bodyA.velocity.sqrMagnitude > 0f;
            bool movingB = dynamicB && bodyB.velocity.sqrMagnitude > 0f;
            if (!movingA && !movingB)
                return;

            float shareA = movingA ? (movingB ? 0.5f : 1f) : 0f;
            float shareB = 1f - shareA;
            Vector2 n = m.normal;
            if (shareA > 0f)
            {
                MoveBody(bodyA, n * (-m.penetration * shareA), shapes);
                // Velocity into the contact is mirrored, a fully elastic bounce that takes no
                // account of mass or material. Unity's default physics material has zero
                // bounciness, so there a body stops against the surface instead of rebounding.
                float toward = Vector2.Dot(bodyA.velocity, n);
                if (toward > 0f)
                    bodyA.velocity = bodyA.velocity - n * (2f * toward);
            }
            if (shareB > 0f)
            {
                MoveBody(bodyB, n * (m.penetration * shareB), shapes);
                float toward = Vector2.Dot(bodyB.velocity, n);
                if (toward < 0f)
                    bodyB.velocity = bodyB.velocity - n * (2f * toward);
            }
        }

        // normal points from a to b; penetration < 0 is the gap between them
        private static bool Overlap(Shape sa, Shape sb, out Manifold m)
        {
            m = new Manifold();
            Vector2 ca = sa.center;
            Vector2 cb = sb.center;
            if (sa.circle != null && sb.circle != null)
            {
                float ra = sa.radius;
                float rb = sb.radius;
                Vector2 d = cb - ca;
                float dist = d.magnitude;
                m.normal = dist > 1e-6f ? d / dist : Vector2.up;
                m.penetration = ra + rb - dist;
                m.point = ca + m.normal * ra;
                return m.penetration > -ContactSkin;
            }
            if (sa.circle != null || sb.circle != null)
            {
                bool circleFirst = sa.circle != null;
                Shape circle = circleFirst ? sa : sb;
                Vector2 center = circleFirst ? ca : cb;
                Vector2 boxCenter = circleFirst ? cb : ca;
                Vector2 half = (circleFirst ? sb : sa).half;
                float r = circle.radius;
                Vector2 outward;
                float pen;
                Vector2 point;
                CircleBox(center, r, boxCenter, half, out outward, out pen, out point);
                m.normal = circleFirst ? -outward : outward;
                m.penetration = pen;
                m.point = point;
                return pen > -ContactSkin;
            }
            Vector2 ha = sa.half;
            Vector2 hb = sb.half;
            Vector2 delta = cb - ca;
            float px = ha.x + hb.x - Mathf.Abs(delta.x);
            float py = ha.y + hb.y - Mathf.Abs(delta.y);
            if (px <= -ContactSkin || py <= -ContactSkin)
                return false;
            if (px < py)
            {
                m.normal = new Vector2(delta.x < 0f ? -1f : 1f, 0f);
                m.penetration = px;
            }
            else
            {
                m.normal = new Vector2(0f, delta.y < 0f ? -1f : 1f);
                m.penetration = py;
            }
            float minX = Mathf.Max(ca.x - ha.x, cb.x - hb.x), maxX = Mathf.Min(ca.x + ha.x, cb.x + hb.x);
            float minY = Mathf.Max(ca.y - ha.y, cb.y - hb.y), maxY = Mathf.Min(ca.y + ha.y, cb.y + hb.y);
            m.point = new Vector2((minX + maxX) * 0.5f, (minY + maxY) * 0.5f);
            return true;
        }

        // outward: from the box toward the circle
        private static void CircleBox(Vector2 center, float r, Vector2 boxCenter, Vector2 half, out Vector2 outward, out float pen, out Vector2 point)
        {
            Vector2 local = center - boxCenter;
            Vector2 closest = new Vector2(Mathf.Clamp(local.x, -half.x, half.x), Mathf.Clamp(local.y, -half.y, half.y));
            if (closest.x != local.x || closest.y != local.y)
            {
                Vector2 d = local - closest;
                float dist = d.magnitude;
                outward = d / dist;
                pen = r - dist;
                point = boxCenter + closest;
                return;
            }
            float dx = half.x - Mathf.Abs(local.x);
            float dy = half.y - Mathf.Abs(local.y);
            if (dx < dy)
            {
                outward = new Vector2(local.x < 0f ? -1f : 1f, 0f);
                pen = r + dx;
                point = boxCenter + new Vector2(outward.x * half.x, local.y);
            }
            else
            {
                outward = new Vector2(0f, local.y < 0f ? -1f : 1f);
                pen = r + dy;
                point = boxCenter + new Vector2(local.x, outward.y * half.y);
            }
        }

        private static void SendTrigger(string message, Collider2D receiver, Collider2D other)
        {
            if (receiver == null || other == null)
                return;
            GameObject target = receiver.gameObject;
            Send(target, message, other);
            Rigidbody2D body = receiver.attachedRigidbody;
            if (body != null && body.gameObject != target)
                Send(body.gameObject, message, other);
        }

        private static void SendCollision(Collider2D receiver, Rigidbody2D receiverBody, Collider2D other, Rigidbody2D otherBody, Vector2 point, Vector2 normal)
        {
            if (receiver == null || other == null)
                return;
            Collision2D collision = new Collision2D(other, otherBody, new[] { new ContactPoint2D(point, normal) });
            GameObject target = receiver.gameObject;
            Send(target, "OnCollisionEnter2D", collision);
            if (receiverBody != null && receiverBody.gameObject != target)
                Send(receiverBody.gameObject, "OnCollisionEnter2D", collision);
        }

        private static void Send(GameObject target, string message, object arg)
        {
            if (target != null && target.activeInHierarchy)
                target.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }

        private static RaycastHit2D Cast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D best = new RaycastHit2D();
            foreach (RaycastHit2D hit in CastAll(origin, radius, direction, distance, layerMask))
            {
                if (best.collider == null || hit.distance < best.distance)
                    best = hit;
            }
            return best;
        }

        private static List<RaycastHit2D> CastAll(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            if (direction.sqrMagnitude <= 0f)
                return hits;
            Vector2 dir = direction.normalized;
            if (distance < 0f)
                distance = Mathf.Infinity;
            foreach (Collider2D collider in Object.FindObjectsOfType<Collider2D>())
            {
                if (!IsLive(collider) || (layerMask & (1 << collider.gameObject.layer)) == 0)
                    continue;
                RaycastHit2D hit;
                if (CastAgainst(collider, origin, radius, dir, distance, out hit))
                    hits.Add(hit);
            }
            return hits;
        }

        // a circle of the given radius (0 for a ray) swept from origin along dir
        private static bool CastAgainst(Collider2D collider, Vector2 origin, float radius, Vector2 dir, float distance, out RaycastHit2D hit)
        {
            hit = new RaycastHit2D();
            Vector2 center = collider.WorldCenter();
            CircleCollider2D circle = collider as CircleCollider2D;
            float t;
            if (circle != null)
            {
                float r = circle.WorldRadius();
                Vector2 m = origin - center;
                float c = m.sqrMagnitude - (r + radius) * (r + radius);
                if (c <= 0f)
                {
                    Vector2 surface = m.sqrMagnitude > 1e-12f ? center + m.normalized * Mathf.Min(r, m.magnitude) : origin;
                    hit = new RaycastHit2D(collider, radius > 0f ? surface : origin, -dir, 0f);
                    return true;
                }
                if (!RayCircle(origin, dir, center, r + radius, out t) || t > distance)
                    return false;
                Vector2 normal = (origin + dir * t - center).normalized;
                hit = new RaycastHit2D(collider, center + normal * r, normal, t);
                return true;
            }

            Vector2 half = collider.WorldHalfExtents();
            Vector2 local = origin - center;
            Vector2 closest = new Vector2(Mathf.Clamp(local.x, -half.x, half.x), Mathf.Clamp(local.y, -half.y, half.y));
            if ((local - closest).sqrMagnitude <= radius * radius)
            {
                hit = new RaycastHit2D(collider, radius > 0f ? center + closest : origin, -dir, 0f);
                return true;
            }
            t = Mathf.Infinity;
            float candidate;
            if (RayBox(local, dir, new Vector2(half.x + radius, half.y), out candidate))
                t = Mathf.Min(t, candidate);
            if (radius > 0f)
            {
                if (RayBox(local, dir, new Vector2(half.x, half.y + radius), out candidate))
                    t = Mathf.Min(t, candidate);
                for (int sx = -1; sx <= 1; sx += 2)
                {
                    for (int sy = -1; sy <= 1; sy += 2)
                    {
                        if (RayCircle(local, dir, new Vector2(sx * half.x, sy * half.y), radius, out candidate))
                            t = Mathf.Min(t, candidate);
                    }
                }
            }
            if (float.IsInfinity(t) || t > distance)
                return false;
            Vector2 at = local + dir * t;
            Vector2 touch = new Vector2(Mathf.Clamp(at.x, -half.x, half.x), Mathf.Clamp(at.y, -half.y, half.y));
            Vector2 boxNormal = at - touch;
            if (boxNormal.sqrMagnitude < 1e-12f)
                boxNormal = Mathf.Abs(at.x) / Mathf.Max(half.x, 1e-6f) > Mathf.Abs(at.y) / Mathf.Max(half.y, 1e-6f)
                    ? new Vector2(at.x < 0f ? -1f : 1f, 0f)
                    : new Vector2(0f, at.y < 0f ? -1f : 1f);
            hit = new RaycastHit2D(collider, center + touch, boxNormal.normalized, t);
            return true;
        }

        private static bool RayCircle(Vector2 origin, Vector2 dir, Vector2 center, float r, out float t)
        {
            t = 0f;
            Vector2 m = origin - center;
            float b = Vector2.Dot(m, dir);
            float c = m.sqrMagnitude - r * r;
            if (c > 0f && b > 0f)
                return false;
            float disc = b * b - c;
            if (disc < 0f)
                return false;
            t = Mathf.Max(0f, -b - Mathf.Sqrt(disc));
            return true;
        }

        // box centred at the origin of the ray's space
        private static bool RayBox(Vector2 origin, Vector2 dir, Vector2 half, out float t)
        {
            float tMin = 0f, tMax = Mathf.Infinity;
            t = 0f;
            for (int axis = 0; axis < 2; axis++)
            {
                float o = axis == 0 ? origin.x : origin.y;
                float d = axis == 0 ? dir.x : dir.y;
                float h = axis == 0 ? half.x : half.y;
                if (Mathf.Abs(d) < 1e-9f)
                {
                    if (o < -h || o > h)
                        return false;
                    continue;
                }
                float t1 = (-h - o) / d, t2 = (h - o) / d;
                if (t1 > t2)
                {
                    float swap = t1; t1 = t2; t2 = swap;
                }
                tMin = Mathf.Max(tMin, t1);
                tMax = Mathf.Min(tMax, t2);
                if (tMin > tMax)
                    return false;
            }
            t = tMin;
            return true;
        }

        private class Shape
        {
            public Collider2D collider;
            public CircleCollider2D circle;
            public Rigidbody2D body;
            public Vector2 center;
            public Vector2 half;
            public float radius;

            public bool Moving()
            {
                return IsDynamic(body) && body.velocity.sqrMagnitude > 0f;
            }
        }

        private struct Manifold
        {
            public Vector2 normal;
            public float penetration;
            public Vector2 point;
        }

        private class Contact
        {
            public Collider2D a, b;
            public Rigidbody2D bodyA, bodyB;
            public bool trigger;
            public Vector2 point, normal;
        }

        private struct Pair : System.IEquatable<Pair>
        {
            public readonly Collider2D a, b;

            public Pair(Collider2D a, Collider2D b)
            {
                this.a = a;
                this.b = b;
            }

            public bool Equals(Pair other)
            {
                return (ReferenceEquals(a, other.a) && ReferenceEquals(b, other.b))
                    || (ReferenceEquals(a, other.b) && ReferenceEquals(b, other.a));
            }

            public override bool Equals(object obj)
            {
                return obj is Pair && Equals((Pair)obj);
            }

            public override int GetHashCode()
            {
                return RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b);
            }
        }
    }
}
