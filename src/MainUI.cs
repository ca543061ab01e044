using System;
using System.Collections.Generic;
using ralriro.belterio.main;
using ralriro.belterio.ui;
using UnityEngine;

/// <summary>
/// The world HUD: dialogue, travel and video panels, and the popup factory. Popups show one at a time in
/// request order, from the prefab wired for their PopupType. Each request's onClose runs when its popup ends,
/// or in its turn without a popup (PopupType.None, empty PopupInfo): the mission flow goes on only through
/// these callbacks, so none is ever dropped.
/// </summary>
public class MainUI : MonoBehaviour
{
    public DialogueUI dialogueUi;
    public TravelUI travel;
    public VideoUI videoUI;
    /// <summary>
    /// Prefab of the bar shown while an exercise loads (LocationManager.TransitToExercise).
    /// </summary>
    public ExerciseLoadingPanel exerciseLoadingPanel;

    /// <summary>
    /// FloatingPopup or AssignmentPopUp prefab and icon per PopupType; a type without an entry uses the first.
    /// </summary>
    [SerializeField] private List<PopupPrefab> popupPrefabs;

    private readonly List<Request> queue = new List<Request>();
    private Request showing;
    private bool clearing;

    private void Awake() => FloatingPopup.ProceedQueue = ProceedQueue;

    private void OnEnable() => ProceedQueue();

    /// <summary>
    /// Switching the HUD off stops the shown popup's fade, so it would never end: it is taken down without
    /// ending and shown again first once the HUD is back on.
    /// </summary>
    private void OnDisable()
    {
        if (showing == null) return;
        Destroy(showing.popup.gameObject);
        FloatingPopup.current = null;
        queue.Insert(0, showing);
        showing = null;
    }

    public void SpawnNew(string title, string message, PopupType type = PopupType.Task, Action onClose = null)
    {
        queue.Add(new Request { title = title, message = message, type = type, onClose = onClose });
        ProceedQueue();
    }

    /// <summary>
    /// An empty Title shows nothing, but onClose still runs in its turn.
    /// </summary>
    public void SpawnNewFromPopupInfo(PopupInfo info, Action onClose = null) =>
        SpawnNew(info.Title, info.Message, string.IsNullOrEmpty(info.Title) ? PopupType.None : PopupType.Task, onClose);

    public void CloseAll()
    {
        foreach (var element in FindObjectsOfType<BaseHUDElement>())
            if (element.isOpen) element.Close();
    }

    /// <summary>
    /// Ends the shown popup and drops the waiting ones, still running every onClose; popups those callbacks
    /// spawn are cleared the same way.
    /// </summary>
    public void ClearAllPopups()
    {
        clearing = true;
        if (showing != null) showing.popup.DestroyInstantly();
        ProceedQueue();
        clearing = false;
    }

    /// <summary>
    /// Shows the next waiting popup when none is showing; FloatingPopup.ProceedQueue runs it when one ends.
    /// </summary>
    private void ProceedQueue()
    {
        while (showing == null && queue.Count > 0 && (clearing || isActiveAndEnabled))
        {
            var next = queue[0];
            queue.RemoveAt(0);
            if (clearing || next.type == PopupType.None)
                next.onClose?.Invoke();
            else
                Show(next);
        }
    }

    private void Show(Request request)
    {
        var entry = popupPrefabs.Find(p => p.type == request.type) ?? popupPrefabs[0];
        showing = request;
        // The popup's time starts with Show, not when it is enabled.
        FloatingPopup.dontWasteTime = true;
        request.popup = Instantiate(entry.prefab, transform);
        request.popup.onShowEnd += () =>
        {
            showing = null;
            request.onClose?.Invoke();
            FloatingPopup.ProceedQueue?.Invoke();
        };
        request.popup.Show(request.title, request.message, entry.icon);
        FloatingPopup.dontWasteTime = false;
    }

    [Serializable]
    private class PopupPrefab
    {
        public PopupType type;
        public FloatingPopup prefab;
        public Sprite icon;
    }

    private class Request
    {
        public string title, message;
        public PopupType type;
        public Action onClose;
        public FloatingPopup popup;
    }
}
