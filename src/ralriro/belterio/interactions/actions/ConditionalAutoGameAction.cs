using UnityEngine;


namespace ralriro.belterio.interactions.actions
{
    /// <summary>
    /// Holds a key, a condition and a permanence flag; Start does nothing as written.
    /// </summary>
    public class ConditionalAutoGameAction : MonoBehaviour
    {
        [SerializeField] private string keyToTrigger = null;
        [SerializeField] private string condition = null;
        [SerializeField] private bool permanent = false;


        void Start()
        {
        }
    }
}
