// Stand-in for the Unity engine's physics, plain: a Rigidbody moves by its velocity (and gravity
// when useGravity) each fixed step; enabled colliders overlap as axis-aligned boxes (BoxCollider
// center and size, else a unit box, scaled), and a pair where one has a Rigidbody sends
// OnTriggerEnter/OnTriggerExit (either is a trigger) or OnCollisionEnter to both.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Step moves each active non-kinematic Rigidbody by its velocity and then only reports
    /// overlaps. Unlike Unity, it never pushes bodies apart and never sends OnCollisionStay,
    /// OnCollisionExit or OnTriggerStay, so a pair that keeps touching gets just the one enter
    /// message.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true, isKinematic;
    }

    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody r = t.gameObject.components.OfType<Rigidbody>().FirstOrDefault();
                    if (r != null) return r;
                }
                return null;
            }
        }
        internal virtual Vector3 Center { get { return Vector3.zero; } }
        internal virtual Vector3 Size { get { return Vector3.one; } }
        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                // Rotation is ignored here: the box is only scaled, so a rotated collider keeps an
                // unrotated size, whereas Unity's bounds encloses the rotated shape.
                Vector3 size = Vector3.Scale(Size, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
                return new Bounds(transform.TransformPoint(Center), size);
            }
        }
    }
    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero, size = Vector3.one;
        internal override Vector3 Center { get { return center; } }
        internal override Vector3 Size { get { return size; } }
    }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 extents { get { return size * 0.5f; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }
        public bool Intersects(Bounds b)
        {
            return min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y && min.z <= b.max.z && max.z >= b.min.z;
        }
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();

        static bool Live(Collider c) { return c.enabled && !c.destroyed && c.gameObject.activeInHierarchy; }

        internal static void Step(float dt)
        {
            List<GameObject> scene = Engine.SceneObjects().Where(g => g.activeInHierarchy).ToList();
            foreach (Rigidbody r in scene.SelectMany(g => g.components.OfType<Rigidbody>()).ToList())
            {
                if (r.isKinematic) continue;
                if (r.useGravity) r.velocity += gravity * dt;
                r.transform.position += r.velocity * dt;
            }
            List<Collider> colliders = scene.SelectMany(g => g.components.OfType<Collider>()).Where(Live).ToList();
            List<Collider> moving = colliders.Where(c => c.attachedRigidbody != null).ToList();
            HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
            Dictionary<Collider, Bounds> bounds = colliders.ToDictionary(c => c, c => c.bounds);
            foreach (Collider a in moving)
                foreach (Collider b in colliders)
                {
                    if (a == b || a.attachedRigidbody == b.attachedRigidbody) continue;
                    if (b.attachedRigidbody != null && moving.IndexOf(b) < moving.IndexOf(a)) continue;
                    if (bounds[a].Intersects(bounds[b])) now.Add(new KeyValuePair<Collider, Collider>(a, b));
                }
            foreach (KeyValuePair<Collider, Collider> p in now)
            {
                if (touching.Contains(p)) continue;
                if (!Live(p.Key) || !Live(p.Value)) continue;
                if (p.Key.isTrigger || p.Value.isTrigger)
                {
                    Send(p.Key, "OnTriggerEnter", p.Value);
                    Send(p.Value, "OnTriggerEnter", p.Key);
                }
                else
                {
                    Send(p.Key, "OnCollisionEnter", Hit(p.Value));
                    Send(p.Value, "OnCollisionEnter", Hit(p.Key));
                }
            }
            foreach (KeyValuePair<Collider, Collider> p in touching)
                if (!now.Contains(p) && (p.Key.isTrigger || p.Value.isTrigger) && !p.Key.destroyed && !p.Value.destroyed)
                {
                    Send(p.Key, "OnTriggerExit", p.Value);
                    Send(p.Value, "OnTriggerExit", p.Key);
                }
            touching = now;
        }

        static Collision Hit(Collider other) { return new Collision { collider = other }; }

        // The message goes to the collider's object and, when the Rigidbody sits on a parent, to
        // that object too.
        static void Send(Collider to, string message, object arg)
        {
            if (!Live(to)) return;
            to.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            Rigidbody r = to.attachedRigidbody;
            if (r != null && r.gameObject != to.gameObject && r.gameObject.activeInHierarchy)
                r.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }
    }
}
