/*
 * Dispatches a "clicked:" game signal with this object's ID whenever the assigned button is
 * clicked.
 */
using ralriro.belterio.managers;
using UnityEngine;
using UnityEngine.UI;

public class UIInteractable : MonoBehaviour
{
    [SerializeField] private Button button;

    public string ID;
    
    void Awake() => button.onClick.AddListener(() => SignalControl.GameSignal.Dispatch("clicked:" + ID));
}
