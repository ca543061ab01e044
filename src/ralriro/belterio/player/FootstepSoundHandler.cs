/*
 * Plays a footstep sound matching the surface under the character, at most once per cooldown. Each
 * call sphere-casts down from rayOrigin. It plays the sound for the first hit carrying a Floor
 * component, or concrete when none does. It then starts a coroutine that blocks further steps for
 * 0.2 seconds by default, or 2 seconds on piano stairs.
 */
using UnityEngine;
using System.Collections;
using ralriro.belterio.db;
using ralriro.belterio.managers;


namespace ralriro.belterio.player
{
    public class FootstepSoundHandler : MonoBehaviour
    {
        [SerializeField] private float maxDistance = 0.1f;
        [SerializeField] private float radius = 0.2f;
        [SerializeField] private float cooldown = 0.2f;
        [SerializeField] private float pianoStairsCooldown = 2f;
        [SerializeField] private LayerMask layerMask;
        [SerializeField] private Transform rayOrigin;

        private FloorType currentFloor;
        private bool tooSoon;


        public void PlayFootstepSound()
        {
            // Calls made during the cooldown are dropped, not queued.
            if (tooSoon) return;
            
            tooSoon = true;
            // Must run before the coroutine starts: the coroutine runs synchronously up to its
            // first yield, so the wait length uses the floor found here.
            CheckForGroundType();
            StartCoroutine(WaitForCooldown());
        }

        IEnumerator WaitForCooldown()
        {
            yield return new WaitForSeconds(currentFloor == FloorType.PianoStairs ? pianoStairsCooldown : cooldown);
            tooSoon = false;
        }
        
        private void CheckForGroundType()
        {
            // With the defaults this casts a 0.2 radius sphere 0.1 downward, including trigger
            // colliders, so trigger-only floor volumes count too.
            var hits = Physics.SphereCastAll(rayOrigin.transform.position, radius, Vector3.down, maxDistance, layerMask, QueryTriggerInteraction.Collide);
            
            foreach (var hit in hits)
            {
                var floor = hit.collider.GetComponent<Floor>();
                if (floor != null)
                {
                    currentFloor = floor.FloorType;
                    SoundManager.instance.PlaySound(GetSoundType(currentFloor));
                    return;
                }
            }
            
            // No hit with a Floor falls back to concrete, which also selects the short cooldown.
            currentFloor = FloorType.Concrete;
            SoundManager.instance.PlaySound(SoundType.StepsConcrete);
        }

        private SoundType GetSoundType(FloorType floorType)
        {
            switch (floorType)
            {
                case FloorType.Concrete :
                    return SoundType.StepsConcrete;
                case FloorType.Sand :
                    return SoundType.StepsSand;
                case FloorType.Grass :
                    return SoundType.StepsGrass;
                case FloorType.Water : 
                    return SoundType.StepsWater;
                case FloorType.Wood :
                    return SoundType.StepsWood;
                case FloorType.Carpet :
                    return SoundType.StepsCarpet;
                case FloorType.PianoStairs:
                    return SoundType.StepsPianoStairs;
                default : 
                    return SoundType.StepsConcrete;
            }
        }
    }
}
