/*
 * Base for components that fire an inspector event when a game signal equals the subclass's
 * ActionKey. The event also fires once at Awake if the save data already holds that key.
 */
using UnityEngine;
using UnityEngine.Events;
using ralriro.belterio.managers;


namespace ralriro.belterio.interactions.actions
{
    public abstract class GameActionTrigger : MonoBehaviour
    {
        [SerializeField] public bool CheckOnAwake = true;
        [SerializeField] private UnityEvent Action;


        public abstract string ActionKey { get; }


        void Awake()
        {
            // Listening starts in Awake and ends only in OnDestroy, so matching signals still fire
            // the event while the object is disabled.
            SignalControl.GameSignal.AddListener(InvokeActionIfKeyMatches);
            if (CheckOnAwake && SaveLoadManager.data.ContainsKey(ActionKey))
                Action.Invoke();
        }

        void OnDestroy()
        {
            SignalControl.GameSignal.RemoveListener(InvokeActionIfKeyMatches);
        }

        void InvokeActionIfKeyMatches(string signal)
        {
            if (signal == ActionKey)
                Action.Invoke();
        }
    }
}
