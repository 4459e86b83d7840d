// Stand-in for the Unity engine: bodies, boxes aligned to the axes, triggers, rays and the
// orthographic camera.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity physics with boxes aligned to the axes: Step adds gravity and the queued
    /// force to each body's velocity, moves it one axis at a time, and pushes a solid body back out
    /// of any solid box that has no body. It then compares trigger overlaps with those of the
    /// previous step to send OnTriggerEnter and OnTriggerExit. RaycastAll slab-tests each active
    /// box on the mask's layers.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        internal Vector3 force;

        public void AddForce(Vector3 force) => this.force += force;
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal Vector3 min => transform.position + center - size * 0.5f;
        internal Vector3 max => transform.position + center + size * 0.5f;

        internal bool Overlaps(BoxCollider other)
        {
            Vector3 aMin = min, aMax = max, bMin = other.min, bMax = other.max;
            for (int axis = 0; axis < 3; axis++)
                if (aMax[axis] <= bMin[axis] || bMax[axis] <= aMin[axis])
                    return false;
            return true;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        private static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        private static List<BoxCollider> Boxes()
        {
            List<BoxCollider> boxes = new List<BoxCollider>();
            foreach (GameObject o in Engine.objects)
                if (o.activeInHierarchy)
                    boxes.AddRange(o.GetComponents<BoxCollider>());
            return boxes;
        }

        /// <summary>Every box on the mask's layers that the ray crosses.</summary>
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (BoxCollider box in Boxes())
            {
                if ((layerMask & (1 << box.gameObject.layer)) == 0)
                    continue;
                float near = 0.0f, far = maxDistance;
                Vector3 min = box.min, max = box.max;
                // Unity skips colliders the ray starts inside and measures along a normalized
                // direction; here a box holding the origin is hit at distance 0, and distances
                // count in lengths of direction.
                for (int axis = 0; axis < 3 && near <= far; axis++)
                {
                    if (direction[axis] == 0)
                    {
                        if (origin[axis] < min[axis] || origin[axis] > max[axis])
                            far = -1;
                        continue;
                    }
                    float t1 = (min[axis] - origin[axis]) / direction[axis];
                    float t2 = (max[axis] - origin[axis]) / direction[axis];
                    near = System.Math.Max(near, System.Math.Min(t1, t2));
                    far = System.Math.Min(far, System.Math.Max(t1, t2));
                }
                if (near <= far)
                    hits.Add(new RaycastHit { collider = box, distance = near });
            }
            return hits.ToArray();
        }

        /// <summary>Moves the bodies; a solid body stops at a solid box without a body, and overlaps
        /// with a trigger send OnTriggerEnter and OnTriggerExit.</summary>
        internal static void Step(float deltaTime)
        {
            List<BoxCollider> boxes = Boxes();
            foreach (BoxCollider box in boxes)
            {
                Rigidbody body = box.GetComponent<Rigidbody>();
                if (body == null)
                    continue;
                body.velocity += ((body.useGravity ? gravity : Vector3.zero) + body.force) * deltaTime;
                body.force = Vector3.zero;
                for (int axis = 0; axis < 3; axis++)
                {
                    float move = body.velocity[axis] * deltaTime;
                    Vector3 position = box.transform.position;
                    position[axis] += move;
                    box.transform.position = position;
                    if (box.isTrigger || move == 0)
                        continue;
                    foreach (BoxCollider wall in boxes)
                    {
                        // Unlike Unity, two bodies never block each other here.
                        if (wall == box || wall.isTrigger || wall.GetComponent<Rigidbody>() != null || !box.Overlaps(wall))
                            continue;
                        position[axis] -= move > 0 ? box.max[axis] - wall.min[axis] : box.min[axis] - wall.max[axis];
                        box.transform.position = position;
                        body.velocity[axis] = 0;
                    }
                }
            }

            HashSet<(BoxCollider, BoxCollider)> now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider a = boxes[i], b = boxes[j];
                    if ((a.isTrigger || b.isTrigger) && (a.GetComponent<Rigidbody>() != null || b.GetComponent<Rigidbody>() != null) && a.Overlaps(b))
                        now.Add((a, b));
                }
            foreach ((BoxCollider a, BoxCollider b) in now)
                if (!touching.Contains((a, b)))
                {
                    a.SendMessage("OnTriggerEnter", b);
                    b.SendMessage("OnTriggerEnter", a);
                }
            foreach ((BoxCollider a, BoxCollider b) in touching)
                if (!now.Contains((a, b)) && a != null && b != null)
                {
                    a.SendMessage("OnTriggerExit", b);
                    b.SendMessage("OnTriggerExit", a);
                }
            touching = now;
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5.0f;
        public float aspect = 16.0f / 9.0f;

        /// <summary>The object tagged MainCamera.</summary>
        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector3 at = transform.position;
            return new Vector3(at.x + (position.x - 0.5f) * 2 * orthographicSize * aspect, at.y + (position.y - 0.5f) * 2 * orthographicSize, at.z + position.z);
        }
    }
}
