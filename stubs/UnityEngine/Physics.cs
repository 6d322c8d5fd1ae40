// A plain stand-in for the Unity engine's 2D physics: axis-aligned boxes, contacts, rays and bodies.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    /// <summary>The axis-aligned box of its size around the position plus offset.</summary>
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Vector2 size = Vector2.one;

        /// <summary>
        /// The box ignores the transform's rotation and scale, unlike Unity's BoxCollider2D, which
        /// turns and scales with its transform.
        /// </summary>
        internal Vector2 Min { get { return (Vector2)transform.position + offset - size / 2; } }
        internal Vector2 Max { get { return (Vector2)transform.position + offset + size / 2; } }
        internal bool Live { get { return !destroyed && enabled && gameObject.activeInHierarchy; } }

        internal bool Overlaps(Vector2 min, Vector2 max)
        {
            return Min.x < max.x && min.x < Max.x && Min.y < max.y && min.y < Max.y;
        }
    }

    public class BoxCollider2D : Collider2D { }

    public class CapsuleCollider2D : Collider2D { }

    public class Collision2D
    {
        /// <summary>The other object's collider.</summary>
        public Collider2D collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public Vector2 normal;
        public float distance;
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float drag;
        public float angularDrag = 0.05f;
        bool awake = true;

        /// <summary>
        /// The position and the body's mass are ignored here, so there is no torque and no scaling
        /// by mass, unlike Unity.
        /// </summary>
        public void AddForceAtPosition(Vector2 force, Vector2 position)
        {
            velocity += force * Host.DeltaTime;
            awake = true;
        }

        public void Sleep() { awake = false; }
        public void WakeUp() { awake = true; }

        internal void Step()
        {
            if (!awake)
                return;
            // No gravity is applied and no collider blocks the move, unlike Unity, where
            // gravityScale pulls the body down and solid colliders stop it.
            transform.position += (Vector3)(velocity * Host.DeltaTime);
            velocity *= 1f / (1f + drag * Host.DeltaTime);
        }
    }

    public static class Physics2D
    {
        internal static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Colliders(int layerMask)
        {
            return Host.components.OfType<Collider2D>().Where(c => c.Live && (layerMask & (1 << c.gameObject.layer)) != 0).ToList();
        }

        /// <summary>Moves the bodies, then sends Enter on a pair's first overlapping step and Stay after.</summary>
        internal static void Step()
        {
            foreach (Rigidbody2D body in Host.components.OfType<Rigidbody2D>().Where(b => b.gameObject.activeInHierarchy).ToList())
                body.Step();
            List<Collider2D> all = Colliders(~0);
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                    if (all[i].gameObject != all[j].gameObject && all[i].Overlaps(all[j].Min, all[j].Max))
                        now.Add((all[i], all[j]));
            // Pairs are reported even when neither object has a Rigidbody2D, and no Exit messages
            // are sent when a pair stops overlapping, unlike Unity.
            foreach ((Collider2D a, Collider2D b) in now)
            {
                string phase = contacts.Contains((a, b)) ? "Stay2D" : "Enter2D";
                if (!a.Live || !b.Live)
                    continue;
                if (a.isTrigger || b.isTrigger)
                {
                    Host.SendToObject(a.gameObject, "OnTrigger" + phase, b);
                    Host.SendToObject(b.gameObject, "OnTrigger" + phase, a);
                }
                else
                {
                    Host.SendToObject(a.gameObject, "OnCollision" + phase, new Collision2D { collider = b });
                    Host.SendToObject(b.gameObject, "OnCollision" + phase, new Collision2D { collider = a });
                }
            }
            contacts.Clear();
            contacts.UnionWith(now);
        }

        /// <summary>The nearest hit along the ray; a box that holds the origin is hit at distance 0.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            Vector2 dir = direction.normalized;
            RaycastHit2D best = new RaycastHit2D { distance = float.PositiveInfinity };
            foreach (Collider2D c in Colliders(layerMask))
            {
                float enter = 0, exit = distance;
                Vector2 normal = -dir;
                bool hit = true;
                for (int axis = 0; axis < 2 && hit; axis++)
                {
                    float o = axis == 0 ? origin.x : origin.y, d = axis == 0 ? dir.x : dir.y;
                    float min = axis == 0 ? c.Min.x : c.Min.y, max = axis == 0 ? c.Max.x : c.Max.y;
                    if (Mathf.Abs(d) < 1e-9f)
                    {
                        hit = o >= min && o <= max;
                        continue;
                    }
                    float t1 = (min - o) / d, t2 = (max - o) / d;
                    if (t1 > t2)
                        (t1, t2) = (t2, t1);
                    if (t1 > enter)
                    {
                        enter = t1;
                        normal = axis == 0 ? new Vector2(-Mathf.Sign(d), 0) : new Vector2(0, -Mathf.Sign(d));
                    }
                    exit = Mathf.Min(exit, t2);
                    hit = enter <= exit;
                }
                if (hit && enter < best.distance)
                    best = new RaycastHit2D { collider = c, point = origin + dir * enter, normal = normal, distance = enter };
            }
            return best;
        }

        /// <summary>The colliders that overlap the box; the angle is ignored.</summary>
        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask)
        {
            return Colliders(layerMask).Where(c => c.Overlaps(point - size / 2, point + size / 2)).ToArray();
        }
    }
}
