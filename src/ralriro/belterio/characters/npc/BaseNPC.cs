/*
 * Caches the NavMeshAgent on Awake and starts the Animator idle, fetching the Animator from the
 * same object when none was assigned.
 */
using UnityEngine;
using UnityEngine.AI;

namespace ralriro.belterio.characters.npc
{
    public class BaseNPC : MonoBehaviour
    {
        protected NavMeshAgent agent;

        public Animator animator;

        private void Awake()
        {
            agent = GetComponent<NavMeshAgent>();

            if (animator == null)
            {
                animator = GetComponent<Animator>();
            }

            animator.SetBool("isIdle", true);
        }
    }
}
