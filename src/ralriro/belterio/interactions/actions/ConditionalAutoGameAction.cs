using UnityEngine;
using ralriro.belterio.managers;


namespace ralriro.belterio.interactions.actions
{
    /// <summary>
    /// Stores and dispatches a key once its condition (if any) is held: character-wide when permanent,
    /// else for the current session only.
    /// </summary>
    public class ConditionalAutoGameAction : MonoBehaviour
    {
        [SerializeField] private string keyToTrigger = null;
        [SerializeField] private string condition = null;
        [SerializeField] private bool permanent = false;


        void Start()
        {
            if (!string.IsNullOrEmpty(condition) && !SaveLoadManager.data.ContainsKey(condition))
                return;

            var keys = permanent ? SaveLoadManager.data.characterData.Keys : SaveLoadManager.data.currentGameSessionData.missionSpecificKeys;
            if (!keys.Contains(keyToTrigger))
                keys.Add(keyToTrigger);
            SignalControl.GameSignal.Dispatch(keyToTrigger);
        }
    }
}
