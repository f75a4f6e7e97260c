// Stand-in for the Unity engine: 2D box colliders, bounds and raycasts.
namespace UnityEngine
{
    /// <summary>
    /// An axis-aligned box by its centre and size.
    /// </summary>
    public struct Bounds
    {
        public Vector3 center;
        public Vector3 size;

        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

        public Vector3 min { get { return center - size / 2; } }
        public Vector3 max { get { return center + size / 2; } }

        public bool Intersects(Bounds other)
        {
            return min.x <= other.max.x && max.x >= other.min.x && min.y <= other.max.y && max.y >= other.min.y;
        }
    }

    /// <summary>
    /// A box at its object's position plus the offset; the transform's scale does not size it.
    /// </summary>
    public class BoxCollider2D : Behaviour
    {
        public Vector2 offset;
        public Vector2 size = Vector2.one;
        public bool isTrigger;

        public Bounds bounds { get { return new Bounds(transform.position + (Vector3)offset, size); } }
    }

    public struct RaycastHit2D
    {
        public BoxCollider2D collider;
        public float distance;

        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        /// <summary>
        /// The nearest active, enabled, non-trigger box on the mask's layers that the ray meets within
        /// the distance; a ray that starts inside a box meets it at distance zero.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            direction = direction.normalized;
            var hit = new RaycastHit2D { distance = distance };
            foreach (BoxCollider2D box in (BoxCollider2D[])Object.FindObjectsOfType(typeof(BoxCollider2D)))
            {
                if (!box.enabled || box.isTrigger || (layerMask & 1 << box.gameObject.layer) == 0) continue;
                Bounds b = box.bounds;
                float near = 0f, far = distance;
                if (Slab(origin.x, direction.x, b.min.x, b.max.x, ref near, ref far)
                    && Slab(origin.y, direction.y, b.min.y, b.max.y, ref near, ref far)
                    && (hit.collider == null || near < hit.distance))
                {
                    hit.collider = box;
                    hit.distance = near;
                }
            }
            return hit;
        }

        static bool Slab(float origin, float direction, float min, float max, ref float near, ref float far)
        {
            if (direction == 0f) return origin >= min && origin <= max;
            float a = (min - origin) / direction, b = (max - origin) / direction;
            near = Mathf.Max(near, Mathf.Min(a, b));
            far = Mathf.Min(far, Mathf.Max(a, b));
            return near <= far;
        }
    }
}
