// Stand-in for UnityEngine's 2D physics: bodies and colliders hold state, nothing is simulated; collisions are delivered by calling OnCollisionEnter2D/OnTriggerEnter2D with a Collision2D built by the caller.
namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        [field: SerializeField] public float drag { get; set; }
        /// <summary>A body of mass 1: the force acts for one fixed step and changes the velocity.</summary>
        public void AddForce(Vector2 force) => velocity += force * Time.fixedDeltaTime;
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D { }

    // The setters are the stand-in's way to describe a collision.
    public class Collision2D
    {
        public Collider2D collider { get; set; }
        public Vector2 relativeVelocity { get; set; }
        public ContactPoint2D[] contacts { get; set; } = new ContactPoint2D[0];
    }

    public struct ContactPoint2D
    {
        public Vector2 point { get; set; }
    }
}
