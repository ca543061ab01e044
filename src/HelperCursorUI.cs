using ralriro.belterio.managers;
using UnityEngine;

/// <summary>
/// Pointing hand over one UIInteractable: shown on "waiting-event:&lt;ID&gt;", hidden on "clicked:&lt;ID&gt;". It
/// listens from its first Awake on, also while switched off, so it belongs on an object that starts active.
/// </summary>
public class HelperCursorUI : MonoBehaviour
{
    [SerializeField] private UIInteractable target;
    [SerializeField] private GameObject cursor;

    private void Awake()
    {
        ToggleCursor(false);
        SignalControl.GameSignal.AddListener(OnSignal);
    }

    private void OnDestroy() => SignalControl.GameSignal.RemoveListener(OnSignal);

    public void ToggleCursor(bool show) => cursor.SetActive(show);

    private void OnSignal(string signal)
    {
        if (signal == "waiting-event:" + target.ID) ToggleCursor(true);
        else if (signal == "clicked:" + target.ID) ToggleCursor(false);
    }
}
