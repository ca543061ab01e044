/*
 * Runs the options panel. Its sliders send volume changes to the sound manager and swap their
 * icons, and its buttons quit the application or return to the main menu. Opening the panel blocks
 * player input until it is closed.
 */
using ralriro.belterio.db;
using ralriro.belterio.player;
using ralriro.belterio.managers;
using ralriro.belterio.utils;
using UnityEngine;
using UnityEngine.UI;

public class OptionsUI : BaseHUDElement {
    [SerializeField]
    private GameObject basePanel;
    [SerializeField]
    private Slider musicSlider;
    [SerializeField]
    private Slider sfxSlider;
    [SerializeField]
    private Button exitButton;
    [SerializeField]
    private Button selectLevelButton;
    [SerializeField]
    private SliderIcon musicIcon;
    [SerializeField]
    private SliderIcon sfxIcon;

    public override bool isOpen => basePanel.activeInHierarchy;

    public static OptionsUI instance { get; private set; }

    private void Awake() {
        instance = this;

        exitButton.onClick.AddListener(Application.Quit);
        selectLevelButton.onClick.AddListener(() => MainMenuHelper.ReturnToMainMenu(true));
        // music slider
        musicSlider.onValueChanged.AddListener((float value) => SoundManager.instance.SetMusicVolume(value / 10));
        musicSlider.onValueChanged.AddListener((float value) => ToggleSliderImage(value, musicIcon));
        // sfx slider
        sfxSlider.onValueChanged.AddListener((float value) => SoundManager.instance.SetSFXVolume(value / 10));
        sfxSlider.onValueChanged.AddListener((float value) => ToggleSliderImage(value, sfxIcon));
    }

    public override void Open() {
        SoundManager.instance.PlaySound(SoundType.ButtonOptions);
        basePanel.SetActive(true);
        // Player input stays disabled while the panel is open, and Close re-enables it.
        PlayerController.instance.disableInput = true;
    }

    public override void Close() {
        basePanel.SetActive(false);
        PlayerController.instance.disableInput = false;
    }

    private void ToggleSliderImage(float value, SliderIcon icon) {
        // ToggleImage receives false only when the slider sits at 0 or below.
        icon.ToggleImage(value > 0);
    }
}
