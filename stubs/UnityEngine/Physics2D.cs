// Stand-in for Unity's 2D physics: axis-aligned BoxCollider2D boxes (translation only), raycasts
// against solid boxes, and OnTriggerEnter2D when a trigger box starts to overlap another box with a
// Rigidbody2D on one side. Rigidbody2D keeps its values; nothing is integrated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        public bool isKinematic;
        public float angularVelocity;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        /// <summary>The Rigidbody2D on this object or the nearest parent.</summary>
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody2D>() != null)
                        return t.GetComponent<Rigidbody2D>();
                return null;
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        /// <summary>
        /// The box ignores the transform's scale in this stub, unlike Unity, where a
        /// BoxCollider2D's extent is its size times the lossy scale.
        /// </summary>
        internal Vector2 min { get { return (Vector2)transform.position + offset - size / 2; } }
        internal Vector2 max { get { return (Vector2)transform.position + offset + size / 2; } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;

        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        static readonly HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        /// <summary>The nearest solid box that the segment from origin, distance long, crosses or starts in.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            Vector2 d = direction.normalized;
            var best = new RaycastHit2D { distance = float.MaxValue };
            foreach (BoxCollider2D box in Active())
            {
                // Trigger boxes are always skipped in this stub, unlike Unity, where raycasts hit
                // triggers while Physics2D.queriesHitTriggers is on, as it is by default.
                if (box.isTrigger)
                    continue;
                float enter = 0f, exit = distance;
                if (Slab(origin.x, d.x, box.min.x, box.max.x, ref enter, ref exit)
                    && Slab(origin.y, d.y, box.min.y, box.max.y, ref enter, ref exit)
                    && enter < best.distance)
                    best = new RaycastHit2D { collider = box, distance = enter };
            }
            return best.collider != null ? best : default(RaycastHit2D);
        }

        static bool Slab(float o, float d, float lo, float hi, ref float enter, ref float exit)
        {
            if (Math.Abs(d) < 1e-6f)
                return o >= lo && o <= hi;
            float a = (lo - o) / d, b = (hi - o) / d;
            enter = Math.Max(enter, Math.Min(a, b));
            exit = Math.Min(exit, Math.Max(a, b));
            return enter <= exit;
        }

        static List<BoxCollider2D> Active()
        {
            var boxes = new List<BoxCollider2D>();
            foreach (GameObject go in Host.objects)
                if (go.activeInHierarchy)
                    foreach (BoxCollider2D box in go.GetComponents<BoxCollider2D>())
                        if (box.enabled)
                            boxes.Add(box);
            return boxes;
        }

        /// <summary>Sends OnTriggerEnter2D for each pair that started to overlap since the last step.</summary>
        internal static void Step()
        {
            List<BoxCollider2D> boxes = Active();
            bool[] hasBody = boxes.ConvertAll(box => box.attachedRigidbody != null).ToArray();
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider2D a = boxes[i], b = boxes[j];
                    if ((a.isTrigger || b.isTrigger) && (hasBody[i] || hasBody[j])
                        && a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y)
                        now.Add((a, b));
                }
            foreach ((BoxCollider2D a, BoxCollider2D b) in now)
            {
                if (touching.Contains((a, b)))
                    continue;
                Enter(a, b);
                Enter(b, a);
            }
            touching.Clear();
            touching.UnionWith(now);
        }

        static void Enter(Collider2D self, Collider2D other)
        {
            if (!self.gameObject.activeInHierarchy || !other.gameObject.activeInHierarchy)
                return;
            var receivers = new List<GameObject> { self.gameObject };
            Rigidbody2D body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject)
                receivers.Add(body.gameObject);
            foreach (GameObject go in receivers)
                foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
                    if (b.enabled)
                        Host.Send(b, "OnTriggerEnter2D", other);
        }
    }
}
