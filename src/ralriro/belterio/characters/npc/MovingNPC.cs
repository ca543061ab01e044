/*
 * Makes an NPC wander between designer-placed waypoints on the NavMesh. It alternates between a
 * Moving state, which lasts until it is within 2 units of its destination, and an Idle state,
 * which waits timePerTick seconds before heading to another random waypoint. Start places the NPC
 * on a random waypoint and sends it toward another, while an NPC with no waypoints stays idle. The
 * animator's isIdle flag follows each state change.
 */
using System.Collections.Generic;
using ralriro.belterio.characters.npc.types;
using UnityEngine;
using UnityEngine.AI;

namespace ralriro.belterio.characters.npc
{
    public class MovingNPC : BaseNPC
    {
        public List<Vector3> points = new();

        private static int isIdle = Animator.StringToHash("isIdle");

        private NPCState currentState;
        [SerializeField] private float timePerTick = 2;
        private float time;
        /// <summary>
        /// Counted down every frame in Update, and nothing else runs until it drops below zero, so
        /// the first 1.5 seconds after spawning are skipped.
        /// </summary>
        private float delayTime = 1.5f;

        private void Start()
        {
            animator.SetBool(isIdle, points.Count == 0);

            if (points.Count > 0)
            {
                transform.position = points[Random.Range(0, points.Count)];
                NavMesh.SamplePosition(points[Random.Range(0, points.Count)], out var hit, 500, NavMesh.AllAreas);
                agent.destination = hit.position;
                currentState = NPCState.Moving;
            }
        }

        private void Update()
        {
            if ((delayTime -= Time.deltaTime) > 0)
                return;

            switch (currentState)
            {
                case NPCState.Idle:
                    if ((time += Time.deltaTime) > timePerTick)
                    {
                        time = 0;
                        // SamplePosition snaps the chosen waypoint to the nearest NavMesh point
                        // within 500 units. If it finds none, the NPC stays Idle and retries after
                        // another timePerTick.
                        if (points.Count > 0 && NavMesh.SamplePosition(points[Random.Range(0, points.Count)], out var hit, 500, NavMesh.AllAreas))
                        {
                            agent.destination = hit.position;
                            currentState = NPCState.Moving;
                            animator.SetBool(isIdle, false);
                        }
                    }
                    break;
                case NPCState.Moving:
                    if (agent.remainingDistance < 2)
                    {
                        currentState = NPCState.Idle;
                        animator.SetBool(isIdle, true);
                    }
                    break;
            }
        }

        private void OnDrawGizmosSelected()
        {
            foreach (Vector3 point in points)
            {
                Gizmos.DrawWireSphere(point, 0.5f);
            }
        }

        [ContextMenu("Add initial waypoint")]
        private void AddWaypoint()
        {
            points.Add(transform.position);
        }
    }
}
