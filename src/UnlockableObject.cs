/*
 * Shows the target object when a feature key is unlocked. It checks at Start, and otherwise waits
 * for the unlock event and unsubscribes when destroyed.
 */
using UnityEngine;

public class UnlockableObject : MonoBehaviour
{
    [SerializeField]
    private GameObject target;

    [SerializeField]
    private string unlockKey;

    private void Start()
    {
        if(FeatureUnlock.instance.IsFeatureUnlocked(unlockKey))
        {
            UnlockObject();
            return;
        }

        FeatureUnlock.instance.OnFeatureUnlock += UnlockObject;
    }

    private void OnDestroy()
    {
        FeatureUnlock.instance.OnFeatureUnlock -= UnlockObject;
    }

    private void UnlockObject()
    {
        // The active state follows whether the save data holds the key, and it is rechecked on any
        // feature unlock.
        target.SetActive(SaveLoadManager.data.ContainsKey(unlockKey));
    }
}
