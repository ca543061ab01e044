/*
 * Deactivates its GameObject during Awake unless every listed condition is a key in the save data.
 */
using UnityEngine;
using System.Collections.Generic;


namespace ralriro.belterio.interactions.actions
{
    [DefaultExecutionOrder(-100000)]
    public class ConditionalActivation : MonoBehaviour
    {
        [Tooltip("ALL of these must be true to activate the entity")]
        [SerializeField] private List<string> activationConditions = null;


        void Awake()
        {
            // TrueForAll is true for an empty list, so an object with no conditions stays active.
            if (!activationConditions.TrueForAll(SaveLoadManager.data.ContainsKey))
                gameObject.SetActive(false);
        }
    }
}
