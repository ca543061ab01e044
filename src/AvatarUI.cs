using System;
using System.Collections.Generic;
using ralriro.belterio.managers;
using ralriro.belterio.player;
using ralriro.belterio.ui;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Avatar customiser: tabs of equipment slots built from PlayerEquipmentManager's lists for the
/// current gender; while open, the camera faces the player and the player stays put.
/// </summary>
public class AvatarUI : BaseHUDElement
{
    /// <summary>
    /// Container of one visual type's slots; a ToggleGroup on it makes the choice exclusive.
    /// </summary>
    [Serializable]
    private class SlotPanel
    {
        public PlayerVisualType type;
        public Transform content;
    }

    [SerializeField] private GameObject basePanel;
    [SerializeField] private Button closeButton;
    [SerializeField] private EquipmentSlotUI slotPrefab;
    [SerializeField] private List<SlotPanel> slotPanels;

    [Header("Edit view")]
    [SerializeField] private Vector3 cameraOffset = new Vector3(0, 1.2f, 2.5f);
    [SerializeField] private float lookHeight = 1f;

    public static AvatarUI instance { get; private set; }

    /// <summary>
    /// Slots built by UpdateEquipmentPanel; gender slots are fixed in the scene and not listed.
    /// </summary>
    public static List<EquipmentSlotUI> allEquipmentSlots = new();

    /// <summary>
    /// Raised after the panel closes; the first login completes on it.
    /// </summary>
    public Action OnClose;

    /// <summary>
    /// Raised when a tab is selected, so the slots re-select the equipped choice.
    /// </summary>
    public event Action OnTabChange;

    public override bool isOpen => basePanel.activeSelf;

    private void Awake()
    {
        instance = this;
        closeButton.onClick.AddListener(Close);
    }

    /// <summary>
    /// Rebuilds the slots, as bought clothes and accessories may have been added to the lists.
    /// </summary>
    public override void Open()
    {
        basePanel.SetActive(true);
        ClearEquipmentPanel();
        UpdateEquipmentPanel();

        PlayerController.instance.disableInput = true;
        InteractionManager.instance.CanInteract = false;
    }

    public override void Close()
    {
        basePanel.SetActive(false);
        PlayerController.instance.disableInput = false;
        InteractionManager.instance.CanInteract = true;

        OnClose?.Invoke();
    }

    public void SelectTab()
    {
        OnTabChange?.Invoke();
    }

    /// <summary>
    /// Puts the camera in front of the player (cameraOffset in the player's frame), looking at it.
    /// </summary>
    public void EnterCameraEditView()
    {
        Transform player = PlayerController.instance.transform;
        Transform cam = PlayerCamera.instance.transform;

        cam.position = player.position + player.rotation * cameraOffset;
        cam.LookAt(player.position + Vector3.up * lookHeight);
    }

    public void ClearEquipmentPanel()
    {
        allEquipmentSlots.ForEach(x => Destroy(x.gameObject));
        allEquipmentSlots.Clear();
    }

    /// <summary>
    /// One slot per list entry, in list order, since a slot's index is its sibling index (read in
    /// its Start, after the cleared slots are gone).
    /// </summary>
    public void UpdateEquipmentPanel()
    {
        var mgr = PlayerEquipmentManager.instance;
        var db = mgr.isMale ? mgr.maleData : mgr.femaleData;

        foreach (var panel in slotPanels)
        {
            int count = panel.type switch
            {
                PlayerVisualType.EyeShape => db.UI_Faces.Count,
                PlayerVisualType.HairStyle => db.UI_Hairs.Count,
                PlayerVisualType.Clothes => db.UI_Bodies.Count,
                PlayerVisualType.Accessories => db.UI_Accessories.Count,
                PlayerVisualType.SkinColor => mgr.skinTones.Length,
                PlayerVisualType.EyeColor => mgr.eyeColors.Length,
                PlayerVisualType.HairColor => mgr.hairColors.Length,
                _ => throw new UnityException("Gender slots are not built.")
            };

            for (int i = 0; i < count; i++)
            {
                var slot = Instantiate(slotPrefab, panel.content);
                slot.type = panel.type;
                slot.GetComponent<Toggle>().group = panel.content.GetComponent<ToggleGroup>();
                allEquipmentSlots.Add(slot);
            }
        }
    }
}
