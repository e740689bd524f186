// Stand-in for Unity's physics (Unity engine, not rebuilt): box colliders as axis-aligned boxes,
// trigger enter and exit between a moving body (CharacterController or Rigidbody) and the colliders
// it starts or stops overlapping, ray casts against boxes by layer, and CharacterController.Move.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] bool m_IsTrigger;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public bool isTrigger
        {
            get { return m_IsTrigger; }
            set { m_IsTrigger = value; }
        }

        internal virtual Vector3 LocalCenter
        {
            get { return Vector3.zero; }
        }

        internal virtual Vector3 LocalSize
        {
            get { return Vector3.zero; }
        }

        internal bool Live
        {
            get { return m_Enabled && !destroyed && gameObject.activeInHierarchy && gameObject.InScene; }
        }

        /// <summary>The world box around the collider's rotated and scaled local box.</summary>
        public Bounds bounds
        {
            get
            {
                Transform t = transform;
                Vector3 center = t.TransformPoint(LocalCenter);
                Vector3 half = LocalSize * 0.5f;
                Vector3 s = t.lossyScale;
                Quaternion r = t.rotation;
                Vector3 ax = r * new Vector3(half.x * s.x, 0f, 0f);
                Vector3 ay = r * new Vector3(0f, half.y * s.y, 0f);
                Vector3 az = r * new Vector3(0f, 0f, half.z * s.z);
                Vector3 extents = new Vector3(
                    Mathf.Abs(ax.x) + Mathf.Abs(ay.x) + Mathf.Abs(az.x),
                    Mathf.Abs(ax.y) + Mathf.Abs(ay.y) + Mathf.Abs(az.y),
                    Mathf.Abs(ax.z) + Mathf.Abs(ay.z) + Mathf.Abs(az.z));
                return new Bounds(center, extents * 2f);
            }
        }
    }

    public class BoxCollider : Collider
    {
        [SerializeField] Vector3 m_Center = Vector3.zero;
        [SerializeField] Vector3 m_Size = Vector3.one;

        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        public Vector3 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }

        internal override Vector3 LocalCenter
        {
            get { return m_Center; }
        }

        internal override Vector3 LocalSize
        {
            get { return m_Size; }
        }
    }

    public class CharacterController : Collider
    {
        [SerializeField] Vector3 m_Center = new Vector3(0f, 1f, 0f);
        [SerializeField] float m_Radius = 0.5f;
        [SerializeField] float m_Height = 2f;
        [SerializeField] float m_StepOffset = 0.3f;

        public bool isGrounded { get; private set; }

        public float stepOffset
        {
            get { return m_StepOffset; }
            set { m_StepOffset = value; }
        }

        internal override Vector3 LocalCenter
        {
            get { return m_Center; }
        }

        /// <summary>
        /// The capsule is treated as a box two radii wide and deep and height tall, where Unity
        /// uses a true capsule shape.
        /// </summary>
        internal override Vector3 LocalSize
        {
            get { return new Vector3(m_Radius * 2f, m_Height, m_Radius * 2f); }
        }

        /// <summary>Moves the transform; a downward move stops on the first solid collider below the feet.</summary>
        public CollisionFlags Move(Vector3 motion)
        {
            Transform t = transform;
            isGrounded = false;
            // Unity's Move sweeps the shape and slides along any solid collider. Here sideways and
            // upward moves pass through everything. A downward move casts a ray from stepOffset
            // above the shifted feet, stepOffset - motion.y long, and lands on the nearest solid
            // top. Example: feet at 0, motion.y -0.1 and stepOffset 0.3 cast from 0.3 for 0.4, so
            // a top at 0.2 lifts the body 0.2.
            if (motion.y < 0f)
            {
                Vector3 feet = bounds.center - new Vector3(0f, bounds.extents.y, 0f);
                Vector3 start = feet + new Vector3(motion.x, m_StepOffset, motion.z);
                if (Physics.Raycast(new Ray(start, Vector3.down), out RaycastHit hit, m_StepOffset - motion.y, ~0, this))
                {
                    t.position += new Vector3(motion.x, hit.point.y - feet.y, motion.z);
                    isGrounded = true;
                    return CollisionFlags.Below;
                }
            }
            t.position += motion;
            return CollisionFlags.None;
        }
    }

    public enum CollisionFlags
    {
        None = 0,
        Below = 4
    }

    /// <summary>
    /// This stub never moves a Rigidbody, while Unity applies gravity and forces to it. Here it
    /// only makes the colliders under it a moving body for trigger messages.
    /// </summary>
    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public bool isKinematic;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }

        public Transform transform
        {
            get { return collider != null ? collider.transform : null; }
        }
    }

    public struct LayerMask
    {
        static readonly string[] names = new string[32];

        int m_Mask;

        /// <summary>
        /// Layer names are fixed in this stub; Unity takes them from the project's layer settings.
        /// </summary>
        static LayerMask()
        {
            names[0] = "Default";
            names[4] = "Water";
            names[5] = "UI";
            names[8] = "Player";
            names[9] = "Road";
            names[10] = "Item";
        }

        public static implicit operator int(LayerMask mask)
        {
            return mask.m_Mask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            return new LayerMask { m_Mask = intVal };
        }

        public static int NameToLayer(string layerName)
        {
            return System.Array.IndexOf(names, layerName);
        }
    }

    public static class Physics
    {
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Reset()
        {
            touching.Clear();
        }

        static List<Collider> LiveColliders()
        {
            List<Collider> list = new List<Collider>();
            foreach (GameObject go in EngineLoop.LiveObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.components)
                {
                    if (c is Collider col && col.Live)
                    {
                        list.Add(col);
                    }
                }
            }
            return list;
        }

        static Transform Body(Collider c)
        {
            for (Transform t = c.transform; t != null; t = t.parent)
            {
                if (t.gameObject.GetComponent(typeof(CharacterController)) != null || t.gameObject.GetComponent(typeof(Rigidbody)) != null)
                {
                    return t;
                }
            }
            return null;
        }

        static bool Overlap(Bounds a, Bounds b)
        {
            return a.min.x <= b.max.x && a.max.x >= b.min.x && a.min.y <= b.max.y && a.max.y >= b.min.y && a.min.z <= b.max.z && a.max.z >= b.min.z;
        }

        /// <summary>
        /// Sends OnTriggerEnter and OnTriggerExit for the pairs that started or stopped
        /// overlapping: a moving body's collider (a CharacterController, or one under a
        /// Rigidbody) against any other collider outside its body, one of the two a trigger.
        /// </summary>
        internal static void Simulate()
        {
            // Unlike Unity, no OnTriggerStay is sent while a pair keeps overlapping, and two solid
            // colliders get no OnCollision messages. Overlap is tested on the axis-aligned boxes
            // from Collider.bounds rather than on true shapes.
            List<Collider> all = LiveColliders();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            List<Bounds> boxes = new List<Bounds>(all.Count);
            List<Transform> bodies = new List<Transform>(all.Count);
            foreach (Collider c in all)
            {
                boxes.Add(c.bounds);
                bodies.Add(Body(c));
            }
            for (int i = 0; i < all.Count; i++)
            {
                Transform body = bodies[i];
                if (body == null)
                {
                    continue;
                }
                for (int j = 0; j < all.Count; j++)
                {
                    if (i == j || (!all[i].isTrigger && !all[j].isTrigger) || all[j].transform.IsChildOf(body))
                    {
                        continue;
                    }
                    if (bodies[j] != null && (j < i || all[i].transform.IsChildOf(bodies[j])))
                    {
                        continue;
                    }
                    if (Overlap(boxes[i], boxes[j]))
                    {
                        now.Add((all[i], all[j]));
                    }
                }
            }
            foreach ((Collider a, Collider b) pair in now)
            {
                if (!touching.Contains(pair) && pair.a.Live && pair.b.Live)
                {
                    Send(pair.a, "OnTriggerEnter", pair.b);
                    Send(pair.b, "OnTriggerEnter", pair.a);
                }
            }
            foreach ((Collider a, Collider b) pair in touching)
            {
                if (!now.Contains(pair) && pair.a.Live && pair.b.Live)
                {
                    Send(pair.a, "OnTriggerExit", pair.b);
                    Send(pair.b, "OnTriggerExit", pair.a);
                }
            }
            touching.Clear();
            touching.UnionWith(now);
        }

        /// <summary>To the collider's object, and to its Rigidbody's object when that is another one.</summary>
        static void Send(Collider receiver, string message, Collider other)
        {
            if (!receiver.Live)
            {
                return;
            }
            List<GameObject> targets = new List<GameObject> { receiver.gameObject };
            Transform body = Body(receiver);
            if (body != null && body.gameObject != receiver.gameObject && body.gameObject.GetComponent(typeof(Rigidbody)) != null)
            {
                targets.Add(body.gameObject);
            }
            foreach (GameObject go in targets)
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour mb && mb.enableCalled && !mb.destroyed)
                    {
                        EngineLoop.CallMessage(mb, message, other);
                    }
                }
            }
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            return Raycast(new Ray(origin, direction), out RaycastHit hit, maxDistance, layerMask, null);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask, null);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(ray, out hitInfo, maxDistance, layerMask, null);
        }

        internal static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask, Collider ignore)
        {
            hitInfo = new RaycastHit();
            float best = float.MaxValue;
            foreach (Collider c in LiveColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || (ignore != null && (c.isTrigger || c.transform.IsChildOf(ignore.transform))))
                {
                    continue;
                }
                // Each collider is tested as the axis-aligned box from bounds, so a rotated box is
                // hit anywhere in the larger box around it, where Unity tests its true shape.
                if (Intersect(ray, c.bounds, out float distance) && distance <= maxDistance && distance < best)
                {
                    best = distance;
                    hitInfo = new RaycastHit { collider = c, distance = distance, point = ray.origin + ray.direction * distance };
                }
            }
            return hitInfo.collider != null;
        }

        /// <summary>Where the ray enters the box; a ray that starts inside a box does not hit it, as in Unity.</summary>
        static bool Intersect(Ray ray, Bounds b, out float distance)
        {
            Vector3 o0 = ray.origin;
            if (o0.x > b.min.x && o0.x < b.max.x && o0.y > b.min.y && o0.y < b.max.y && o0.z > b.min.z && o0.z < b.max.z)
            {
                distance = 0f;
                return false;
            }
            float tMin = 0f;
            float tMax = float.MaxValue;
            Vector3 o = ray.origin;
            Vector3 d = ray.direction;
            Vector3 min = b.min;
            Vector3 max = b.max;
            for (int axis = 0; axis < 3; axis++)
            {
                float oa = axis == 0 ? o.x : axis == 1 ? o.y : o.z;
                float da = axis == 0 ? d.x : axis == 1 ? d.y : d.z;
                float lo = axis == 0 ? min.x : axis == 1 ? min.y : min.z;
                float hi = axis == 0 ? max.x : axis == 1 ? max.y : max.z;
                if (Mathf.Abs(da) < 1e-8f)
                {
                    if (oa < lo || oa > hi)
                    {
                        distance = 0f;
                        return false;
                    }
                    continue;
                }
                float t1 = (lo - oa) / da;
                float t2 = (hi - oa) / da;
                tMin = Mathf.Max(tMin, Mathf.Min(t1, t2));
                tMax = Mathf.Min(tMax, Mathf.Max(t1, t2));
                if (tMin > tMax)
                {
                    distance = 0f;
                    return false;
                }
            }
            distance = tMin;
            return true;
        }
    }
}
