/*
 * Game action trigger whose key is a message string set in the inspector.
 */
using UnityEngine;


namespace ralriro.belterio.interactions.actions
{
    public class OnMessageReceivedGameAction : GameActionTrigger
    {
        [SerializeField] private string message = null;


        public override string ActionKey => message;
    }
}
