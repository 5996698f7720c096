// Stand-in for the engine's colliders and rigidbody: Collider (enabled, trigger, world bounds), BoxCollider
// (center and size, in the object's space) and Rigidbody (the values the code sets).
namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] internal bool m_Enabled = true;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        /// <summary>
        /// The hit is tested against the world-space bounds box, not the collider's shape, and the
        /// normal is the reversed ray direction, whereas Unity reports the surface normal at the
        /// hit point.
        /// </summary>
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            if (!bounds.IntersectRay(ray, out float d) || d > maxDistance) return false;
            hitInfo = new RaycastHit { m_Collider = this, point = ray.GetPoint(d), normal = -ray.direction, distance = d };
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        [SerializeField] Vector3 m_Center = Vector3.zero;
        [SerializeField] Vector3 m_Size = Vector3.one;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public Vector3 size { get { return m_Size; } set { m_Size = value; } }

        // The box in world space (axis-aligned around the turned box).
        public override Bounds bounds
        {
            get
            {
                Transform t = transform;
                var b = new Bounds(t.TransformPoint(m_Center), Vector3.zero);
                for (int i = 0; i < 8; i++)
                {
                    var corner = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
                    b.Encapsulate(t.TransformPoint(m_Center + Vector3.Scale(corner, m_Size)));
                }
                return b;
            }
        }
    }

    /// <summary>
    /// No physics runs in this stub: velocity, gravity and mass are only stored and never move the
    /// object, unlike Unity, and MovePosition sets the position at once.
    /// </summary>
    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public float mass { get; set; } = 1f;
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
        public void MovePosition(Vector3 p) { transform.position = p; }
        public void MoveRotation(Quaternion r) { transform.rotation = r; }
        public void Sleep() { velocity = Vector3.zero; angularVelocity = Vector3.zero; }
        public void WakeUp() { }
    }
}
