// Stand-in for the game engine's 2D physics (UnityEngine): bodies that move under velocity and
// gravity, box colliders with trigger messages, and point queries. Only what src/ calls.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public const float FixedTime = 0.02f;
        public Vector2 velocity;
        public float gravityScale = 1;

        /// <summary>A force applied for one physics step to a body of mass 1, as the engine's default force mode does.</summary>
        public void AddForce(Vector2 force) { velocity = velocity + force * FixedTime; }
    }

    public class Collider2D : Behaviour
    {
        internal virtual bool Contains(Vector2 point) { return false; }
        internal virtual bool Overlaps(Collider2D other) { return false; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 offset;
        public Vector2 size = new Vector2(1, 1);

        private Vector2 Center { get { return (Vector2)transform.position + offset; } }

        internal override bool Contains(Vector2 p)
        {
            Vector2 c = Center;
            return System.Math.Abs(p.x - c.x) <= size.x / 2 && System.Math.Abs(p.y - c.y) <= size.y / 2;
        }

        internal override bool Overlaps(Collider2D other)
        {
            var box = other as BoxCollider2D;
            if (box == null) return false;
            Vector2 a = Center, b = box.Center;
            return System.Math.Abs(a.x - b.x) * 2 < size.x + box.size.x && System.Math.Abs(a.y - b.y) * 2 < size.y + box.size.y;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Physics2D
    {
        internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        private static List<Collider2D> Colliders(int layerMask)
        {
            return Engine.SceneObjects.Where(o => (layerMask & (1 << o.layer)) != 0)
                .SelectMany(o => o.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();
        }

        public static Collider2D OverlapPoint(Vector2 point, int layerMask = -1)
        {
            return Colliders(layerMask).FirstOrDefault(c => c.Contains(point));
        }

        /// <summary>Every collider under the origin (the scripts cast with no direction).</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction)
        {
            return Colliders(-1).Where(c => c.Contains(origin)).Select(c => new RaycastHit2D { collider = c }).ToArray();
        }

        /// <summary>Moves the bodies, then sends OnTriggerEnter2D/Exit2D for pairs where one side has a body.</summary>
        internal static void Simulate(float dt)
        {
            foreach (Rigidbody2D body in Engine.SceneObjects.Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null).ToList())
            {
                body.velocity.y -= 9.81f * body.gravityScale * dt;
                body.transform.position = body.transform.position + (Vector3)(body.velocity * dt);
            }
            List<Collider2D> all = Colliders(-1);
            List<bool> moving = all.Select(c => c.GetComponent<Rigidbody2D>() != null).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                    if ((moving[i] || moving[j]) && all[i].Overlaps(all[j]))
                        now.Add((all[i], all[j]));
            var before = touching;
            touching = now;
            foreach (var pair in now.Where(p => !before.Contains(p)).ToList()) Tell(pair, "OnTriggerEnter2D");
            foreach (var pair in before.Where(p => !now.Contains(p)).ToList()) Tell(pair, "OnTriggerExit2D");
        }

        /// <summary>Both sides hear of the pair, while both are still active (a message may end one).</summary>
        private static void Tell((Collider2D, Collider2D) pair, string message)
        {
            foreach (var (self, other) in new[] { pair, (pair.Item2, pair.Item1) })
                foreach (MonoBehaviour mb in Engine.Behaviours(self.gameObject))
                    if (self.gameObject.activeInHierarchy && other.gameObject.activeInHierarchy) Engine.Send(mb, message, other);
        }
    }
}
