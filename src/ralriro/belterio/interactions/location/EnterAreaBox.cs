/*
 * When any collider enters its trigger, dispatches "enter:" followed by the target location's
 * string form as a game signal; no layer filter applies.
 */
using UnityEngine;
using ralriro.belterio.db;
using ralriro.belterio.managers;


namespace ralriro.belterio.interactions.location
{
    public class EnterAreaBox : MonoBehaviour
    {
        [Tooltip("The key that should trigger when the character enters.")]
        public Location targetLocation;

        private void OnTriggerEnter(Collider other)
        {
            SignalControl.GameSignal.Dispatch($"enter:{targetLocation}");
            Debug.Log("Why is this called?");
        }
    }
}
