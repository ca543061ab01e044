/*
 * Singleton that, every frame, enables emission on each child particle system only while the
 * player is off the ground.
 */
using System;
using UnityEngine;

namespace ralriro.belterio.player
{
    class Jetpack : MonoBehaviour
    {
        [SerializeField] private MeshRenderer mesh;


        public bool isEnabled { get; set; }

        public static Jetpack instance { get; private set; }

        private player.PlayerController player => GameManager.instance.player;
        private Action psAction;


        private void Awake()
        {
            instance = this;

            //make a list of ps, then add it to the action
            var psList = GetComponentsInChildren<ParticleSystem>();
            foreach (var ps in psList)
            {
                // Each iteration captures its own ps, so every closure drives one system; systems
                // added after Awake are not included.
                psAction += () =>
                {
                    var psEmission = ps.emission;
                    psEmission.enabled = !player.isGrounded;
                };
            }
        }

        private void Update()
        {
            psAction?.Invoke();
        }
    }
}
