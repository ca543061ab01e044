/*
 * Teleports the character when it enters the trigger. The move is queued on
 * PlayerController.UpdateOverride. There, the character controller is turned off while position
 * and rotation are set to the destination. The player component is paused for 0.1 seconds, the pet
 * is warped beside the destination, and "teleported" plus the location manager callback are
 * dispatched. Optional enter and exit effect objects show for one second. An editor gizmo draws a
 * line to the destination.
 */
using UnityEngine;
using DG.Tweening;
using ralriro.belterio.managers;
using ralriro.belterio.db;
using ralriro.belterio.player;
using Opsive.UltimateCharacterController.Game;
using Opsive.UltimateCharacterController.Utility;


namespace ralriro.belterio.interactions.location
{
    public class Teleporter : MonoBehaviour
    {
        [Tooltip("The LayerMask of the character.")]
        [SerializeField] protected LayerMask m_LayerMask = 1 << LayerManager.Character;

        [Tooltip("The location that contains the teleporter.")]
        public SubLocation fromLocation;
        [Tooltip("The location that the character will teleport to.")]
        public SubLocation targetLocation;
        [Tooltip("The key that should trigger when the character teleports.")]
        [SerializeField] protected Transform m_Destination = null;
        [Tooltip("Should the character's animator be snapped when teleporting to the destination?")]
        [SerializeField] protected bool m_SnapAnimator = false;
        [Tooltip("The AudioClip that should play when the character is teleported.")]
        [SerializeField] protected AudioClip m_TeleportAudioClip = null;
        [Tooltip("The color to draw the editor gizmo in (editor only).")]
        [SerializeField] protected Color m_GizmoColor = new Color(0f, 0f, 1f, 0.3f);
        [Tooltip("Effect when enter teleporter.")]
        [SerializeField] protected GameObject enterEffect;
        [Tooltip("Effect when exit teleporter.")]
        [SerializeField] protected GameObject exitEffect;

        private void OnTriggerEnter(Collider other)
        {
            if (!MathUtility.InLayerMask(other.gameObject.layer, m_LayerMask))
                return;

            PlayerController player = GameManager.instance.player;
            // The lambda captures the local player and this teleporter's destination; each
            // qualifying enter adds another handler with +=.
            PlayerController.UpdateOverride += () =>
            {
                // Order matters: the character controller is off while the transform is written
                // directly, and is back on before the player component is paused.
                player.characterController.enabled = false;
                player.transform.position = m_Destination.position;
                player.transform.rotation = m_Destination.rotation;
                player.characterController.enabled = true;

                player.enabled = false;
                // The pet lands two world units along the world X axis from the destination point.
                PetManager.instance.WarpPet(m_Destination.position + 2f * Vector3.right);
                DOVirtual.DelayedCall(0.1f, () => player.enabled = true);

                SignalControl.GameSignal.Dispatch("teleported");
                LocationManager.onPlayerTeleported?.Invoke();
            };
            SoundManager.instance.PlaySound(SoundType.Teleport);
            if (enterEffect)
            {
                // Scheduled before activation; each entry schedules its own call, so the effect
                // switches off one second after that entry even if re-entered meanwhile.
                DOVirtual.DelayedCall(1, () => { enterEffect.SetActive(false); });
                enterEffect.SetActive(true);
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (!MathUtility.InLayerMask(other.gameObject.layer, m_LayerMask))
                return;
            
            if (exitEffect)
            {
                exitEffect.SetActive(true);
                DOVirtual.DelayedCall(1, () =>
                {
                    exitEffect.SetActive(false);
                });
            }
        }

        private void OnDrawGizmos()
        {
            Gizmos.color = m_GizmoColor;
            Gizmos.DrawLine(transform.position, m_Destination.position);
        }
    }
}
