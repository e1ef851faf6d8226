// Stand-in for the engine's 2D physics, kept plain: axis-aligned box colliders, bodies that fall
// under gravity when dynamic, and trigger enter/exit messages between overlapping colliders.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public float mass = 1f;
        public float gravityScale = 1f;
        public bool simulated = true;
        internal Vector2 velocity;
    }

    public class Collider2D : Behaviour
    {
        internal Rigidbody2D Body()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                Rigidbody2D body = t.GetComponent<Rigidbody2D>();
                if (body != null) return body;
            }
            return null;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public Vector2 offset;
    }

    internal static class Physics2D
    {
        /// <summary>
        /// Dynamic bodies only fall and move by their velocity, and every overlap of box colliders
        /// counts as a trigger contact; in Unity, non-trigger colliders also block each other and
        /// send collision messages instead.
        /// </summary>
        internal static void Step()
        {
            foreach (Rigidbody2D body in Engine.ActiveBodies())
                if (body.simulated && body.bodyType == RigidbodyType2D.Dynamic)
                {
                    body.velocity.y += -9.81f * body.gravityScale * Engine.FrameTime;
                    body.transform.position = body.transform.position + (Vector3)(body.velocity * Engine.FrameTime);
                }

            List<BoxCollider2D> boxes = new List<BoxCollider2D>();
            List<Rigidbody2D> bodies = new List<Rigidbody2D>();
            foreach (Collider2D c in Engine.ActiveColliders())
                if (c is BoxCollider2D box)
                {
                    boxes.Add(box);
                    bodies.Add(box.Body());
                }

            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    bool simulatedI = bodies[i] != null && bodies[i].simulated, simulatedJ = bodies[j] != null && bodies[j].simulated;
                    if ((!simulatedI && !simulatedJ) || (bodies[i] != null && bodies[i] == bodies[j])) continue;
                    if (Overlap(boxes[i], boxes[j])) now.Add((boxes[i], boxes[j]));
                }

            List<(Collider2D, Collider2D)> entered = new List<(Collider2D, Collider2D)>();
            foreach ((Collider2D, Collider2D) pair in now)
                if (!Engine.contacts.Contains(pair)) entered.Add(pair);
            List<(Collider2D, Collider2D)> exited = new List<(Collider2D, Collider2D)>();
            foreach ((Collider2D, Collider2D) pair in Engine.contacts)
                if (!now.Contains(pair)) exited.Add(pair);
            Engine.contacts = now;
            foreach ((Collider2D a, Collider2D b) in entered) { Send(a, b, "OnTriggerEnter2D"); Send(b, a, "OnTriggerEnter2D"); }
            foreach ((Collider2D a, Collider2D b) in exited) { Send(a, b, "OnTriggerExit2D"); Send(b, a, "OnTriggerExit2D"); }
        }

        /// <summary>
        /// Box size and offset are not scaled or rotated by the transform, unlike Unity's
        /// BoxCollider2D.
        /// </summary>
        static bool Overlap(BoxCollider2D a, BoxCollider2D b)
        {
            Vector2 ca = (Vector2)a.transform.position + a.offset, cb = (Vector2)b.transform.position + b.offset;
            return Mathf.Abs(ca.x - cb.x) < (a.size.x + b.size.x) / 2 && Mathf.Abs(ca.y - cb.y) < (a.size.y + b.size.y) / 2;
        }

        // The message goes to the collider's object and to the object of its body.
        static void Send(Collider2D to, Collider2D other, string message)
        {
            if (to.destroyed) return;
            Engine.SendMessage(to.gameObject, message, other);
            Rigidbody2D body = to.Body();
            if (body != null && body.gameObject != to.gameObject) Engine.SendMessage(body.gameObject, message, other);
        }
    }
}
