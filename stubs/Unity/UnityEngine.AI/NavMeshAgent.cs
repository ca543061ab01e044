// Stand-in for UnityEngine.AI.NavMeshAgent: no navigation mesh, so the agent walks straight toward its destination at `speed` units per second of game time.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        Vector3 target;
        bool hasPath, moving;

        public Vector3 destination
        {
            get => hasPath ? target : transform.position;
            set => SetDestination(value);
        }

        /// <summary>Distance left to the destination; 0 without a path.</summary>
        public float remainingDistance => hasPath ? (target - transform.position).magnitude : 0f;

        public bool SetDestination(Vector3 target)
        {
            if (!isActiveAndEnabled) { Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh."); return false; }
            this.target = target;
            hasPath = true;
            if (!moving) { moving = true; Engine.frameUpdate += Step; }
            return true;
        }

        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            hasPath = false;
            return true;
        }

        void Step()
        {
            if (destroyed || !hasPath) { moving = false; Engine.frameUpdate -= Step; return; }
            if (isActiveAndEnabled) transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
        }
    }
}
