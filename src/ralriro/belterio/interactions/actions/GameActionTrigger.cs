using UnityEngine;
using UnityEngine.Events;
using ralriro.belterio.managers;


namespace ralriro.belterio.interactions.actions
{
    /// <summary>
    /// Base for components that invoke a UnityEvent when a game action key matches ActionKey.
    /// </summary>
    public abstract class GameActionTrigger : MonoBehaviour
    {
        [SerializeField] public bool CheckOnAwake = true;
        [SerializeField] private UnityEvent Action;


        /// <summary>
        /// Each subclass supplies the key it responds to.
        /// </summary>
        public abstract string ActionKey { get; }


        void Awake()
        {
        }

        void OnDestroy()
        {
        }

        /// <summary>
        /// Does nothing as written.
        /// </summary>
        void InvokeActionIfKeyMatches(string s)
        {
        }
    }
}
