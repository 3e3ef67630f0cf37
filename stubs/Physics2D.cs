// Stand-in for Unity's 2D physics, plain: bodies move by their velocity, every collider counts as a
// circle, overlaps send the trigger and collision messages to both sides, rays hit those circles.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePosition = 3, FreezeRotation = 4, FreezeAll = 7 }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;
        public RigidbodyConstraints2D constraints;
        public bool freezeRotation;

        public void AddForce(Vector2 force, ForceMode2D mode) => velocity += force / mass * (mode == ForceMode2D.Impulse ? 1 : Time.deltaTime);
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;
        /// <summary>
        /// Centre and radius ignore the transform's scale and rotation, unlike Unity, where a
        /// collider's offset and size are in the transform's local space.
        /// </summary>
        internal Vector2 centre => (Vector2)transform.position + offset;
        internal float radius => Mathf.Max(size.x, size.y) / 2;
    }

    public class BoxCollider2D : Collider2D { }
    public class CapsuleCollider2D : Collider2D { }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider == null ? null : collider.transform;
    }

    public static class Physics2D
    {
        static List<(Collider2D, Collider2D)> contacts = new List<(Collider2D, Collider2D)>();
        static readonly HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();

        public static void IgnoreCollision(Collider2D a, Collider2D b, bool ignore = true)
        {
            if (ignore)
            {
                ignored.Add((a, b));
                ignored.Add((b, a));
            }
            else
            {
                ignored.Remove((a, b));
                ignored.Remove((b, a));
            }
        }

        static IEnumerable<T> Live<T>() where T : Component =>
            GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

        internal static void Simulate()
        {
            foreach (Rigidbody2D body in Live<Rigidbody2D>())
            {
                Vector2 move = body.velocity * Time.deltaTime;
                if ((body.constraints & RigidbodyConstraints2D.FreezePositionX) != 0) move.x = 0;
                if ((body.constraints & RigidbodyConstraints2D.FreezePositionY) != 0) move.y = 0;
                // A body moves by its velocity alone, with no gravity, drag or push-out, so
                // overlapping solid colliders pass through each other; Unity instead applies
                // gravity to a dynamic body and separates solid colliders.
                body.transform.position += (Vector3)move;
            }
            Collider2D[] cols = Live<Collider2D>().Where(c => c.enabled).ToArray();
            Rigidbody2D[] bodies = cols.Select(c => c.GetComponentInParent<Rigidbody2D>()).ToArray();
            // Lists keep the messages in creation order, so a run repeats itself.
            var touching = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < cols.Length; i++)
                for (int j = i + 1; j < cols.Length; j++)
                {
                    Collider2D a = cols[i], b = cols[j];
                    // One side needs a body, and colliders of the same body never touch.
                    if (bodies[i] == bodies[j] || ignored.Contains((a, b)))
                        continue;
                    if ((a.centre - b.centre).magnitude < a.radius + b.radius)
                        touching.Add((a, b));
                }
            var before = new HashSet<(Collider2D, Collider2D)>(contacts);
            var now = new HashSet<(Collider2D, Collider2D)>(touching);
            (Collider2D, Collider2D)[] ended = contacts.Where(p => !now.Contains(p)).ToArray();
            contacts = touching;
            foreach ((Collider2D, Collider2D) pair in touching)
                Send(pair, before.Contains(pair) ? "Stay" : "Enter");
            foreach ((Collider2D, Collider2D) pair in ended)
                Send(pair, "Exit");
        }

        static void Send((Collider2D a, Collider2D b) pair, string phase)
        {
            bool trigger = pair.a.isTrigger || pair.b.isTrigger;
            foreach ((Collider2D to, Collider2D other) in new[] { (pair.a, pair.b), (pair.b, pair.a) })
                if (to)
                    to.gameObject.SendMessage((trigger ? "OnTrigger" : "OnCollision") + phase + "2D", trigger ? other : new Collision2D { collider = other });
        }

        // The nearest circle that the ray crosses within distance, leaving out those that hold the origin.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            var hit = new RaycastHit2D();
            Vector2 d = direction.normalized;
            foreach (Collider2D c in Live<Collider2D>().Where(c => c.enabled))
            {
                Vector2 toCentre = c.centre - origin;
                float along = toCentre.x * d.x + toCentre.y * d.y;
                float miss = toCentre.magnitude * toCentre.magnitude - along * along;
                if (toCentre.magnitude < c.radius || along < 0 || miss > c.radius * c.radius)
                    continue;
                float t = along - Mathf.Sqrt(c.radius * c.radius - miss);
                if (t <= distance && (hit.collider == null || t < hit.distance))
                    hit = new RaycastHit2D { collider = c, point = origin + d * t, distance = t };
            }
            return hit;
        }
    }
}
