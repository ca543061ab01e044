/*
 * Flies a car between random points on a horizontal plane at height 50, moving at Speed units per
 * second. At each point it hovers for TimeToGetNewPath seconds before choosing the next one.
 */
using UnityEngine;

namespace ralriro.belterio.characters.other
{
    public class FlyingCar : MonoBehaviour
    {
        [SerializeField] private float TimeToGetNewPath = 2f;
        [SerializeField] private float Speed = 20f;

        private float t = 0;
        private Vector3 targetPos;
        private Vector3 targetDir;

        void Start()
        {
            transform.position = GetNewDestination();
            targetPos = GetNewDestination();
            targetDir = (targetPos - transform.position).normalized;
        }

        void Update()
        {
            if (transform.position != targetPos) 
            {
                transform.position = Vector3.MoveTowards(transform.position, targetPos, Speed * Time.deltaTime);
                // Facing is stepped toward the travel direction by the same Speed * deltaTime.
                // Both are unit vectors at most 2 apart, so at Speed 20 and 60 fps the turn takes
                // about six frames.
                transform.forward = Vector3.MoveTowards(transform.forward, targetDir, Speed * Time.deltaTime);
                return;
            }

            t += Time.deltaTime;

            if (t < TimeToGetNewPath) return;

            targetPos = GetNewDestination();
            t = 0;
            targetDir = (targetPos - transform.position).normalized;
        }

        Vector3 GetNewDestination()
        {
            Vector3 randomPos;
            randomPos.x = Random.Range(-80, 180);
            randomPos.y = 50;
            randomPos.z = Random.Range(30, 360);
            return randomPos;
        }
    }
}
