// Stand-in for Unity's UnityEngine.Collider, BoxCollider and Collider2D (engine not available here).
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        // Axis-aligned extent used for ray picking: a unit box around the object, scaled.
        internal virtual void GetBox(out Vector3 center, out Vector3 halfSize)
        {
            center = transform.position;
            halfSize = Scale(new Vector3(0.5f, 0.5f, 0.5f));
        }

        internal Vector3 Scale(Vector3 v)
        {
            // Only the object's own scale counts and rotation is ignored, unlike Unity, where
            // colliders follow world scale and rotation.
            var s = transform.localScale;
            return new Vector3(v.x * System.Math.Abs(s.x), v.y * System.Math.Abs(s.y), v.z * System.Math.Abs(s.z));
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = new Vector3(1f, 1f, 1f);

        internal override void GetBox(out Vector3 center, out Vector3 halfSize)
        {
            center = transform.position + Scale(this.center);
            halfSize = Scale(size * 0.5f);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
    }

    public class Collision
    {
        public Collision(Collider collider)
        {
            this.collider = collider;
        }

        public Collider collider { get; }
        public GameObject gameObject => collider != null ? collider.gameObject : null;
    }
}
