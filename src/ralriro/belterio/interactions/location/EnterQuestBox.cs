/*
 * Quest-area trigger that exposes its transform and questId as a quest object, and dispatches
 * "enter-quest-area:" plus that id when any collider enters.
 */
using UnityEngine;
using ralriro.belterio.managers;

namespace ralriro.belterio.interactions.location
{
    public class EnterQuestBox : MonoBehaviour, IQuestObject
    {
        [Tooltip("The quest that should trigger when the character enters.")]
        public string questId;

        public Transform tr => transform;
        public string id => questId;

        private void OnTriggerEnter(Collider other)
        {
            SignalControl.GameSignal.Dispatch($"enter-quest-area:{id}");
            Debug.Log("I highly doubt this is needed", this);
        }

        public void Setup(string ID)
        {
            // A matching ID activates every direct child; a non-matching ID changes nothing, so
            // children that are already active stay active.
            if (ID == id)
            {
                for (int i =0; i < transform.childCount;i++)
                {
                    transform.GetChild(i).gameObject.SetActive(true);
                }
            }
            Debug.Log("why is this called?",this);
                
        }
    }
}
