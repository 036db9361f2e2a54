// Stand-in for Unity's physics: not PhysX, a plain step in x and y only. Bodies move by their velocity
// one axis at a time, and an axis is undone where the collider would run into a solid one; trigger
// overlaps and touching solids are sent to the scripts by name, as Unity does.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public float mass = 1f;
        public Vector3 velocity;
        public RigidbodyConstraints constraints;

        public void AddForce(Vector3 force) => velocity = velocity + force * (Engine.Step / mass);
        public void AddForce(float x, float y, float z) => AddForce(new Vector3(x, y, z));
    }

    // A box of size around its object's position.
    public class Collider : Component
    {
        public Vector2 size = new Vector2(1, 1);
        public bool isTrigger;

        internal Rigidbody body
        {
            get
            {
                for (var t = transform; t != null; t = t.parent) { var rb = t.gameObject.GetComponent<Rigidbody>(); if (rb != null) { return rb; } }
                return null;
            }
        }
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public static class LayerMask
    {
        public static int NameToLayer(string name) => System.Array.IndexOf(Engine.Layers, name);
    }

    public static class Physics
    {
        static readonly HashSet<(int, int)> ignored = new();
        static HashSet<(Collider, Collider)> triggers = new(), contacts = new();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore) { ignored.Add((layer1, layer2)); ignored.Add((layer2, layer1)); }
            else { ignored.Remove((layer1, layer2)); ignored.Remove((layer2, layer1)); }
        }

        static bool Meets(Collider a, Collider b) =>
            a.transform.root != b.transform.root && !ignored.Contains((a.gameObject.layer, b.gameObject.layer));

        static bool Overlap(Collider a, Vector3 at, Collider b)
        {
            var p = b.transform.position;
            return System.Math.Abs(at.x - p.x) * 2 < a.size.x + b.size.x && System.Math.Abs(at.y - p.y) * 2 < a.size.y + b.size.y;
        }

        /// <summary>
        /// Only a box without a body, or one whose body freezes both X and Y, blocks movers. Two
        /// boxes on moving bodies pass through each other here, unlike Unity, where two
        /// non-kinematic rigidbodies collide.
        /// </summary>
        static bool Solid(Collider c) =>
            !c.isTrigger && (c.body == null || (c.body.constraints & RigidbodyConstraints.FreezePosition) == RigidbodyConstraints.FreezePosition);

        static bool Has(HashSet<(Collider, Collider)> pairs, Collider a, Collider b) => pairs.Contains((a, b)) || pairs.Contains((b, a));

        internal static void Simulate(float step)
        {
            var live = Engine.Live().ToList();
            var colliders = live.SelectMany(g => g.components.OfType<Collider>()).ToList();
            var overlaps = new HashSet<(Collider, Collider)>();
            var touches = new HashSet<(Collider, Collider)>();
            foreach (var rb in live.SelectMany(g => g.components.OfType<Rigidbody>()))
            {
                var self = rb.GetComponent<Collider>();
                var v = rb.velocity;
                if ((rb.constraints & RigidbodyConstraints.FreezePositionX) != 0) { v.x = 0; }
                if ((rb.constraints & RigidbodyConstraints.FreezePositionY) != 0) { v.y = 0; }
                for (int axis = 0; axis < 2; axis++)
                {
                    var from = rb.transform.position;
                    var to = axis == 0 ? new Vector3(from.x + v.x * step, from.y, from.z) : new Vector3(from.x, from.y + v.y * step, from.z);
                    var wall = self == null || self.isTrigger ? null : colliders.FirstOrDefault(c =>
                        c != self && Solid(c) && Meets(self, c) && Overlap(self, to, c) && !Overlap(self, from, c));
                    if (wall == null) { rb.transform.position = to; continue; }
                    if (axis == 0) { v.x = 0; } else { v.y = 0; }
                    touches.Add((self, wall));
                }
                rb.velocity = v;
            }
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if ((a.body == null && b.body == null) || !Meets(a, b) || !Overlap(a, a.transform.position, b)) { continue; }
                    if (a.isTrigger || b.isTrigger) { overlaps.Add((a, b)); }
                    else if (!Has(touches, a, b)) { touches.Add((a, b)); }
                }
            }
            var before = triggers;
            triggers = overlaps;
            foreach (var (a, b) in overlaps)
            {
                var message = Has(before, a, b) ? "OnTriggerStay" : "OnTriggerEnter";
                Tell(a, message, b);
                Tell(b, message, a);
            }
            foreach (var (a, b) in before.Where(p => !Has(overlaps, p.Item1, p.Item2)))
            {
                Tell(a, "OnTriggerExit", b);
                Tell(b, "OnTriggerExit", a);
            }
            var touched = contacts;
            contacts = touches;
            foreach (var (a, b) in touches.Where(p => !Has(touched, p.Item1, p.Item2)))
            {
                Tell(a, "OnCollisionEnter", new Collision { gameObject = b.gameObject });
                Tell(b, "OnCollisionEnter", new Collision { gameObject = a.gameObject });
            }
        }

        // Each message goes to the scripts on the collider's own object while it is live.
        static void Tell(Collider c, string message, object arg)
        {
            foreach (var script in c.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                if (c.gameObject.activeInHierarchy) { Engine.Send(script, message, arg); }
            }
        }
    }
}
