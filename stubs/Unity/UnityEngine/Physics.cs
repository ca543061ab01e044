// Stand-in for UnityEngine's 3D physics: bodies and colliders hold state, nothing is simulated and no collision world exists, so a ray hits only the ground plane y = 0 (on the Default layer), the one CharacterController stands on, and a sphere cast hits the colliders' unit boxes; collisions and triggers are delivered by calling OnCollisionEnter/OnTriggerEnter.
using System;
using System.Collections.Generic;
using System.Linq;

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
        internal RaycastHit(Collider collider, float distance) { this.collider = collider; this.distance = distance; }
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            float down = -direction.normalized.y, distance = origin.y / down;
            bool hit = down > 0 && origin.y >= 0 && distance <= maxDistance && (layerMask & 1) != 0;
            hitInfo = hit ? new RaycastHit(null, distance) : default;
            return hit;
        }

        /// <summary>A hit for each enabled collider on a layer in layerMask whose bounds the sphere touches along the cast, nearest first;
        /// distance is how far the sphere moved before touching (0 when it starts touching). Triggers count like other colliders.</summary>
        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            var hits = new List<RaycastHit>();
            foreach (var c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.enabled || (layerMask & 1 << c.gameObject.layer) == 0) continue;
                // The gap between the sphere's centre and the box is convex along the cast: find its least value, then the first point within the radius.
                float Gap(float t) { var p = origin + direction.normalized * t; return (p - c.ClosestPointOnBounds(p)).magnitude; }
                float from = 0, to = maxDistance;
                for (int i = 0; i < 60; i++)
                {
                    float a = from + (to - from) / 3, b = to - (to - from) / 3;
                    if (Gap(a) > Gap(b)) from = a; else to = b;
                }
                if (Gap(to) > radius) continue;
                for (from = 0, to = Gap(0) <= radius ? 0 : to; to - from > 1e-5f;)
                    if (Gap((from + to) / 2) > radius) from = (from + to) / 2; else to = (from + to) / 2;
                hits.Add(new RaycastHit(c, to));
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }
    }
}
