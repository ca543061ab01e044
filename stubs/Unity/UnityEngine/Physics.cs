// Stand-in for UnityEngine's 3D physics: bodies and colliders hold state, nothing is simulated and no collision world exists, so a ray hits only the ground plane y = 0 (on the Default layer), the one CharacterController stands on, and sphere casts hit nothing; collisions and triggers are delivered by calling OnCollisionEnter/OnTriggerEnter.
using System;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        /// <summary>A body of mass 1: the force acts for one fixed step and changes the velocity.</summary>
        public void AddForce(Vector3 force) => velocity += force * Time.fixedDeltaTime;
    }

    public class Collider : Component
    {
        [field: SerializeField] public bool enabled { get; set; } = true;
        /// <summary>No shapes are measured: a collider covers the unit box of its transform (position and lossy scale).</summary>
        public Bounds bounds => new(transform.position, transform.lossyScale);
        public Vector3 ClosestPointOnBounds(Vector3 position)
        {
            Vector3 lo = bounds.min, hi = bounds.max;
            return new Vector3(Mathf.Clamp(position.x, lo.x, hi.x), Mathf.Clamp(position.y, lo.y, hi.y), Mathf.Clamp(position.z, lo.z, hi.z));
        }
    }

    public class MeshCollider : Collider { }

    // The only ground is the plane y = 0: Move applies the whole motion, but a move ending below the plane stops on it,
    // returns Below and leaves isGrounded true until the next Move.
    public class CharacterController : Collider
    {
        public bool isGrounded { get; private set; }

        public CollisionFlags Move(Vector3 motion)
        {
            var p = transform.position + motion;
            isGrounded = p.y <= 0;
            if (isGrounded) p.y = 0;
            transform.position = p;
            return isGrounded ? CollisionFlags.Below : CollisionFlags.None;
        }
    }

    [Flags]
    public enum CollisionFlags { None = 0, Above = 2, Below = 4 }

    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    public class Collision { }

    public struct RaycastHit
    {
        public Collider collider { get; }
        public float distance { get; }
        internal RaycastHit(float distance) { collider = null; this.distance = distance; }
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            float down = -direction.normalized.y, distance = origin.y / down;
            bool hit = down > 0 && origin.y >= 0 && distance <= maxDistance && (layerMask & 1) != 0;
            hitInfo = hit ? new RaycastHit(distance) : default;
            return hit;
        }

        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal) => new RaycastHit[0];
    }
}
