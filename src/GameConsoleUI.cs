/*
 * A HUD console that lists the exercise sessions of one unit in the saved mission. Start takes the
 * level from the saved mission index and hooks up each unit toggle so that switching it on
 * displays that unit. While the panel is open, Update enables only the toggles whose index is at
 * or below the manager's current unit ID. Open shows the panel, blocks player input, plays a sound
 * and displays the current unit; Close hides the panel and restores input. Awake publishes the
 * instance in a static property.
 */
using ralriro.belterio.db;
using ralriro.belterio.exercises;
using ralriro.belterio.managers;
using ralriro.belterio.player;
using UnityEngine;
using UnityEngine.UI;

public class GameConsoleUI : BaseHUDElement
{
    [SerializeField] private GameObject basePanel;
    [SerializeField] private SessionSlotUI sessionPrefab;
    [SerializeField] private RectTransform sessionsParent;
    
    [SerializeField] private Transform unitButtonsLayout;

    private Toggle[] unitButtons;
    public override bool isOpen => this.basePanel.activeInHierarchy;

    public static GameConsoleUI instance { get; private set; }

    /// <summary>
    /// -1 means nothing is selected yet. Start sets the level, and the first DisplayUnit call sets
    /// the unit.
    /// </summary>
    int selectedLevelID = -1;
    int selectedUnitID = -1;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        selectedLevelID = SaveLoadManager.data.currentGameSessionData.missionIndex;
        unitButtons = unitButtonsLayout.GetComponentsInChildren<Toggle>();

        for (int i = 0; i < unitButtons.Length; i++)
        {
            var index = i;
            unitButtons[index].onValueChanged.AddListener(v =>
            {
                if (v)
                {
                    DisplayUnit(index);
                }
            });
        }
    }

    private void Update()
    {
        if (!this.isOpen)
        {
            return;
        }

        for (int i = 0; i < unitButtons.Length; i++)
        {
            this.unitButtons[i].interactable = Singleton<ExerciseManager>.instance.data.currentUnitID >= i;
        }
    }

    public void DisplayUnit(int unitID)
    {
        // Slots are rebuilt only when the unit changes, so reopening the same unit keeps its
        // slots; the scroll position is still reset on every call.
        if (selectedUnitID != unitID)
        {
            selectedUnitID = unitID;
            foreach (Transform child in this.sessionsParent)
            {
                Destroy(child.gameObject);
            }

            foreach (var session in Singleton<ExerciseManager>.instance.levels[selectedLevelID].units[unitID].sessions)
            {
                Instantiate(this.sessionPrefab, this.sessionsParent).Initialize(session);
            }
        }

        // The cast avoids integer division. This is the manager's current session ID divided by
        // the shown unit's session count; for example, 2 of 8 gives 0.25, so the scrollbar is set
        // to 0.75.
        var sessionProgress = ((float) Singleton<ExerciseManager>.instance.data.currentSessionID) /
                              Singleton<ExerciseManager>.instance.levels[selectedLevelID].units[unitID].sessions
                                  .Count;

        // Deferred one frame, so it runs after this frame's destroyed slots have actually been
        // removed.
        CoroutineStarter.RunNextFrame(() =>
        {
            this.GetComponentInChildren<Scrollbar>(true).value = 1 - sessionProgress;
        });
    }

    public override void Open()
    {
        this.basePanel.SetActive(true);
        PlayerController.instance.disableInput = true;
        SoundManager.instance.PlaySound(SoundType.GameConsole);
        
        DisplayUnit(Singleton<ExerciseManager>.instance.data.currentUnitID);
    }

    public override void Close()
    {
        this.basePanel.SetActive(false);
        PlayerController.instance.disableInput = false;
    }
}
