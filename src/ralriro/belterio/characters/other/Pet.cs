/*
 * Makes a pet follow the player on the NavMesh, reacting only when player input raises
 * PlayerMoved. Initialize must run first: it subscribes to that event, spawns the pet one unit
 * from the player in a random direction, enables the agent and keeps the pet across scene loads.
 * Each move either nudges a crowding pet aside, teleports it behind a distant player, or walks it
 * toward the player.
 */
using ralriro.belterio.player;
using System;
using UnityEngine;
using UnityEngine.AI;

namespace ralriro.belterio.characters.other
{
    public class Pet : MonoBehaviour
    {
        private static readonly int IsIdle = Animator.StringToHash("isIdle");

        public float MinOffset = 5;
        public float OffsetToTeleport = 30;

        private Transform target;
        private Animator animator;
        private NavMeshAgent agent;
        private PlayerController player;

        private void Awake()
        {
            animator = GetComponent<Animator>();
            agent = GetComponent<NavMeshAgent>();
            agent.enabled = false;
        }

        public void Initialize(PlayerController playerController)
        {
            player = playerController;
            player.PlayerMoved += OnPlayerMoved;
            target = player.transform;
            transform.position = target.position + Quaternion.Euler(0, UnityEngine.Random.Range(0, 360), 0) * transform.forward;
            agent.enabled = true;
            DontDestroyOnLoad(gameObject);
        }

        private void Update()
        {
            animator.SetBool(IsIdle, agent.remainingDistance < 0.5f);
        }

        private void OnDestroy()
        {
            player.PlayerMoved -= OnPlayerMoved;
        }

        private void OnPlayerMoved()
        {
            Vector3 diff = (target.position - transform.position);
            float distSqr = diff.sqrMagnitude;
            // Warping is allowed unless the player is airborne with the jetpack on.
            bool canWarp = !Jetpack.instance.isEnabled || PlayerController.instance.isGrounded;

            // Crowding means the pet is within MinOffset (5 by default) and less than one unit
            // apart vertically.
            if (distSqr < MinOffset * MinOffset && Mathf.Abs(diff.y) < 1)
            {
                AvoidPlayer(distSqr, ref diff, canWarp);
            }
            else 
            {
                GetNewDestination(distSqr, canWarp, ref diff);
            }
        }

        private void AvoidPlayer(float distSqr, ref Vector3 diff, bool canWarp)
		{
            // Only reacts within one unit. It then pushes the destination half of MinOffset (2.5
            // units by default) further toward the side of the player the pet is already on, and
            // one unit further front or back in the same way.
            if (distSqr < 1) 
            {
                Vector3 dest = target.position;
                dest += Vector3.Dot(diff, target.right) < 0 ? target.right * MinOffset / 2 : -target.right * MinOffset / 2;
                dest += Vector3.Dot(diff, target.forward) < 0 ? target.forward * 1 : -target.forward * 1;
                TryMove(false, dest, canWarp);
            }
        }

        public void Warp(Vector3 warpPosition)
		{
            if(agent.enabled)
                agent.Warp(warpPosition);
        }

		private void GetNewDestination(float distSqr, bool canWarp, ref Vector3 diff)
        {
            if(distSqr > OffsetToTeleport * OffsetToTeleport && canWarp)
            { 
                TryMove(true, target.position - target.forward * MinOffset / 2, canWarp);
            }
            else
            {
                // Otherwise walks to the point half of MinOffset short of the player along the
                // line from the pet.
                TryMove(false, target.position - diff.normalized * MinOffset / 2, canWarp);
            }
        }

        private void TryMove(bool teleport, Vector3 destination, bool canWarp)
        {
            // Searches 1 unit for a NavMesh point when warping is allowed and 10 when not. If it
            // finds nothing, the pet stays put this time.
            if (NavMesh.SamplePosition(destination, out var hit, canWarp ? 1 : 10, NavMesh.AllAreas)) 
            {
                if (teleport) 
                {        
                    agent.Warp(hit.position);
                }
                else 
                {
                    agent.SetDestination(hit.position);
                }
            }
        }
    }
}
