// Stand-in for Unity's physics: gravity on rigid bodies, axis-aligned box colliders that push bodies out and report contacts, and raycasts with layer masks.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyConstraints { None }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity;
        public RigidbodyConstraints constraints;
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
        public void MoveRotation(Quaternion rotation) => this.rotation = rotation;
    }

    /// <summary>
    /// An axis-aligned box from the position, center, size and scale; the rotation is left out.
    /// </summary>
    public class BoxCollider : Component
    {
        public Vector3 center, size = new Vector3(1, 1, 1);
        /// <summary>
        /// Only the collider's own localScale is used; Unity also applies the parents' scale.
        /// </summary>
        internal Vector3 Min => transform.position + Vector3.Scale(center - size * 0.5f, transform.localScale);
        internal Vector3 Max => transform.position + Vector3.Scale(center + size * 0.5f, transform.localScale);
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public struct RaycastHit
    {
        public Vector3 normal, point;
        public float distance;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public static class Physics
    {
        static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
        // A body sunk less than this below a box's top is lifted onto it, as a wheel rolls over a lip.
        const float stepHeight = 0.3f;
        static HashSet<(BoxCollider, BoxCollider)> contacts = new HashSet<(BoxCollider, BoxCollider)>();

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = new RaycastHit { distance = float.MaxValue };
            foreach (var box in Engine.All<BoxCollider>())
            {
                if ((layerMask & 1 << box.gameObject.layer) == 0) continue;
                Vector3 min = box.Min, max = box.Max;
                float enter = 0, exit = maxDistance;
                int axis = -1;
                for (int i = 0; i < 3; i++)
                {
                    if (direction[i] == 0)
                    {
                        if (origin[i] < min[i] || origin[i] > max[i]) exit = -1;
                        continue;
                    }
                    float a = (min[i] - origin[i]) / direction[i], b = (max[i] - origin[i]) / direction[i];
                    if (a > b) (a, b) = (b, a);
                    if (a >= enter) { enter = a; axis = i; }
                    exit = Math.Min(exit, b);
                }
                // A box the ray starts inside is not hit.
                if (axis < 0 || enter > exit || enter >= hit.distance) continue;
                var normal = Vector3.zero;
                normal[axis] = -Math.Sign(direction[axis]);
                // The distance is the ray parameter, measured in lengths of direction, so it
                // matches world units only for a unit direction; Unity normalizes the direction
                // first.
                hit = new RaycastHit { distance = enter, point = origin + direction * enter, normal = normal };
            }
            return hit.distance <= maxDistance;
        }

        internal static void Step(float seconds)
        {
            var boxes = Engine.All<BoxCollider>().ToList();
            var touching = new HashSet<(BoxCollider, BoxCollider)>();
            foreach (var body in Engine.All<Rigidbody>().Where(b => !b.isKinematic).ToList())
            {
                body.velocity += gravity * seconds;
                body.transform.position += body.velocity * seconds;
                var own = body.GetComponent<BoxCollider>();
                if (own == null) continue;
                foreach (var box in boxes)
                {
                    // Two non-kinematic bodies never collide with each other here, unlike in
                    // Unity.
                    if (box.gameObject == body.gameObject || box.GetComponent<Rigidbody>() is Rigidbody other && !other.isKinematic) continue;
                    if (!PushOut(body, own, box)) continue;
                    touching.Add((own, box));
                    if (contacts.Contains((own, box))) continue;
                    Touch(own, box);
                    Touch(box, own);
                }
            }
            contacts = touching;
        }

        static void Touch(Component to, Component by)
        {
            var collision = new Collision { gameObject = by.gameObject };
            // Only OnCollisionEnter is sent, with no stay or exit events, and only to enabled
            // components; Unity also sends collision messages to disabled scripts.
            foreach (var c in to.gameObject.components.ToArray()) if (c.on) Engine.Send(c, "OnCollisionEnter", collision);
        }

        // Moves the body out of the box along the shortest way, or up onto it, and stops it on that axis.
        static bool PushOut(Rigidbody body, BoxCollider own, BoxCollider box)
        {
            Vector3 aMin = own.Min, aMax = own.Max, bMin = box.Min, bMax = box.Max;
            int axis = 0;
            float push = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float back = bMin[i] - aMax[i], forth = bMax[i] - aMin[i];
                if (back >= 0 || forth <= 0) return false;
                float shortest = -back < forth ? back : forth;
                if (Math.Abs(shortest) < Math.Abs(push)) { axis = i; push = shortest; }
            }
            if (bMax.y - aMin.y <= stepHeight) { axis = 1; push = bMax.y - aMin.y; }
            var offset = Vector3.zero;
            offset[axis] = push;
            body.transform.position += offset;
            var velocity = body.velocity;
            if (velocity[axis] * push < 0) velocity[axis] = 0;
            body.velocity = velocity;
            return true;
        }
    }
}
