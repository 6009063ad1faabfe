// Stand-in of the Unity engine for this project: colliders as plain geometry (boxes and circles around the transform). Not the engine.
namespace UnityEngine
{
    /// <summary>
    /// A box: size around transform.position, scaled by localScale; an
    /// empty box at the origin while off, as in the engine.
    /// </summary>
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public Vector3 size { get; set; } = Vector3.one;

        public Bounds bounds
        {
            get
            {
                if (!enabled || !gameObject.activeInHierarchy) return new Bounds();
                Vector3 s = transform.localScale;
                return new Bounds(transform.position, new Vector3(size.x * Mathf.Abs(s.x), size.y * Mathf.Abs(s.y), size.z * Mathf.Abs(s.z)));
            }
        }
    }

    public class BoxCollider : Collider { }

    public class Collider2D : Behaviour
    {
        /// <summary>Whether the point lies in the shape; false when the collider is off.</summary>
        public bool OverlapPoint(Vector2 point) { return isActiveAndEnabled && Inside(point); }

        internal Vector2 Center { get { return transform.position; } }
        internal virtual bool Inside(Vector2 p) { return false; }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        /// <summary>The radius scaled by the larger of |scale.x| and |scale.y|.</summary>
        float WorldRadius { get { Vector3 s = transform.localScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)); } }

        internal override bool Inside(Vector2 p) { return (p - Center).sqrMagnitude <= WorldRadius * WorldRadius; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.localScale;
                return new Bounds(Center, new Vector3(size.x * Mathf.Abs(s.x), size.y * Mathf.Abs(s.y), 0));
            }
        }

        internal override bool Inside(Vector2 p)
        {
            Bounds b = bounds;
            return p.x >= b.min.x && p.x <= b.max.x && p.y >= b.min.y && p.y <= b.max.y;
        }
    }
}
