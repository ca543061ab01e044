/*
 * When a collider on the chosen layers enters this trigger, it queues a teleport of the player to
 * the destination transform and warps the pet 2 units to its right.
 */
using DG.Tweening;
using ralriro.belterio;
using ralriro.belterio.managers;
using ralriro.belterio.player;
using UnityEngine;

public class StuckDetector : MonoBehaviour
{
    [SerializeField]
    private Transform destination; // Local destination calculated from scene beginning

    [SerializeField]
    private LayerMask layerMask;

    private void OnTriggerEnter(Collider other)
    {
        if (!Opsive.UltimateCharacterController.Utility.MathUtility.InLayerMask(other.gameObject.layer, layerMask)) return;

        var player = GameManager.instance.player;

        // The move is added to PlayerController.UpdateOverride rather than done here. The
        // character controller is off while the position is set, and the player component is
        // re-enabled 0.1 seconds later in unscaled time.
        PlayerController.UpdateOverride += () => {
            player.characterController.enabled = false;
            player.transform.position = destination.position ;
            player.transform.rotation = destination.rotation;
            player.characterController.enabled = true;
            player.enabled = false;
            PetManager.instance.WarpPet(destination.position + 2 * Vector3.right);
            DOVirtual.DelayedCall(.1f, () => player.enabled = true, true);
            SignalControl.GameSignal.Dispatch("teleported");
        };

    }
}
