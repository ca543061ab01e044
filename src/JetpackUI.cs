/*
 * Runs the jetpack's HUD and its vertical flight input. HeldButton components on the up and down
 * buttons set the player's vertical move to plus or minus jetpackForce while held, and back to
 * zero on release. The toggle button turns the jetpack on or off. The controls and the jetpack
 * object stay hidden until the saved character keys contain the unlock key, which is added when
 * the "unlock:Jetpack" signal arrives. After a 60-frame grace period, each frame raycasts
 * downward. The result decides whether the toggle is usable and whether a long fall switches the
 * jetpack on. It also sets the up and down buttons, unless a flight constraint handles them.
 */
using System.Collections;
using ralriro.belterio.db;
using ralriro.belterio.managers;
using ralriro.belterio.player;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class JetpackUI : MonoBehaviour
{
    [SerializeField] private Jetpack jetpack;
    [SerializeField, Space]
    private Button upButton, downButton, jetpackButton;

    /// <summary>
    /// Counts down in Update; while it is positive, no ground check or button update runs. It is
    /// reset to 60 on every active scene change.
    /// </summary>
    private int skipFrames = 60;

    private PlayerController player => GameManager.instance.player;

    [Space]
    [SerializeField] private float jetpackForce;
    [SerializeField, Space] private float timeToAutoToggle, minHeightToToggleOff;
    
    /// <summary>
    /// Seconds spent off the ground with the jetpack off. It is reset on ground contact, on a scene
    /// change and after an automatic toggle.
    /// </summary>
    private float airT = 0f;

    private bool soundOnCooldown;
    /// <summary>
    /// Kept so that OnDestroy can remove the unlock listener if this object is destroyed before the
    /// unlock signal arrives.
    /// </summary>
    private System.Action<string> waitForJetpackEnabling;

    private bool isJetpackUnlocked => SaveLoadManager.data.characterData.Keys.Contains("isJetpackUnlocked");
    
    private void Awake()
    {
        // The up and down buttons start disabled; Update or ToggleJetpack enables them once the
        // jetpack is on.
        this.upButton.interactable = downButton.interactable = false;
        this.jetpackButton.onClick.AddListener(ToggleJetpack);
        
        var upHeldButton = this.upButton.gameObject.AddComponent<HeldButton>();
        var downHeldButton = this.downButton.gameObject.AddComponent<HeldButton>();

        upHeldButton.OnPress = () =>
        {
            player.MoveDir.y = jetpackForce;
            PlayJetpackSoundOnButton();
        };
        upHeldButton.OnRelease = () => player.MoveDir.y = 0;
        downHeldButton.OnPress = () =>
        {
            player.MoveDir.y = -jetpackForce;
            PlayJetpackSoundOnButton();
        };
        downHeldButton.OnRelease = () => player.MoveDir.y = 0;

        SceneManager.activeSceneChanged += OnActiveSceneChanged;
    }

    private void OnActiveSceneChanged(Scene s1, Scene s2)
    {
        airT = 0f;
        skipFrames = 60;
    }

    private void OnDestroy()
    {
        SceneManager.activeSceneChanged -= OnActiveSceneChanged;
        SignalControl.GameSignal.RemoveListener(waitForJetpackEnabling);
    }

    private void Start()
    {
        void WaitForJetpackEnabling(string s)
        {
            if (s != "unlock:Jetpack")
            {
                return;
            }
            
            SaveLoadManager.data.characterData.Keys.Add("isJetpackUnlocked");
            // Unsubscribes itself, so the unlock key is added only once.
            SignalControl.GameSignal.RemoveListener(WaitForJetpackEnabling);
            UpdateJetpackState();
        }
        
        void UpdateJetpackState()
        {
            ToggleJetpackUI(isJetpackUnlocked);
            this.jetpack.gameObject.SetActive(isJetpackUnlocked);
        }
        
        UpdateJetpackState();

        if (!isJetpackUnlocked)
        {
            // The delegate is stored in the field while subscribing, so OnDestroy can remove the
            // same one.
            SignalControl.GameSignal.AddListener(waitForJetpackEnabling = WaitForJetpackEnabling);
        }
    }

    private void Update()
    {
        if (skipFrames-- > 0)
        {
            return;
        }
        
        if (!isJetpackUnlocked)
        {
            return;
        }
        
        CheckGroundProximity();
        
        // When a flight constraint exists and the jetpack is on, it sets the up and down buttons
        // instead of the line below.
        if (JetpackFlightContraint.instance != null && this.jetpack.isEnabled)
        {
            JetpackFlightContraint.instance.ConstrainFlightHeight(upButton, downButton);
            return;
        }
        
        this.upButton.interactable = this.downButton.interactable = this.jetpack.isEnabled;
    }

    public void ToggleJetpack()
    {
        if (!jetpack.isEnabled)
        {
            SoundManager.instance.PlaySound(SoundType.ButtonJetpack);
        }

        this.jetpack.isEnabled = !this.jetpack.isEnabled;

        this.upButton.interactable = this.downButton.interactable = this.jetpack.isEnabled;
        // Vertical movement is zeroed on every toggle, so a held direction does not carry over.
        this.player.MoveDir.y = 0;
        player.SetFlightStateAnimation();

        // A new tracking coroutine starts on every toggle, whether the jetpack is turning on or
        // off.
        StartCoroutine(KeepTrackOfJetpack());
    }

    public void ToggleJetpackUI(bool isActive)
    {
        void SetObjectsActive(GameObject[] gameObjects)
        {
            foreach (var go in gameObjects)
            {
                go.SetActive(isActive);
            }
        }
        
        // The controls are shown only if the jetpack is unlocked, whatever the caller passes.
        isActive = isActive && isJetpackUnlocked;
        
        SetObjectsActive(new[]
        {
            upButton.gameObject, downButton.gameObject, jetpackButton.gameObject
        });
    }

    /// <summary>
    /// Once both up and down have been clicked while the loop runs, it sends the jetpack training
    /// signal two seconds later. Its click listeners are removed when the loop ends.
    /// </summary>
    IEnumerator KeepTrackOfJetpack()
    {
        var wentUp = false;
        var wentDown = false;

        UnityAction onUpClicked = () => wentUp = true;
        UnityAction onDownClicked = () => wentDown = true;

        upButton.onClick.AddListener(onUpClicked);
        downButton.onClick.AddListener(onDownClicked);

        while (this.jetpack.enabled)
        {
            if (wentUp && wentDown)
            {
                CoroutineStarter.RunDelayed(2f, () => SignalControl.GameSignal.Dispatch("completed-jetpack-training"));
                break;
            }

            yield return null;
        }
        
        upButton.onClick.RemoveListener(onUpClicked);
        downButton.onClick.RemoveListener(onDownClicked);
    }

    void CheckGroundProximity()
    {
        // The mask covers every layer except the character and sub-character layers, so the ray
        // skips colliders on those two layers.
        int layerMask = ~(1 << Opsive.UltimateCharacterController.Game.LayerManager.Character |
                          1 << Opsive.UltimateCharacterController.Game.LayerManager.SubCharacter);
        // The ray starts 0.25 above the player's position and reaches minHeightToToggleOff
        // downward; a hit counts as being near the ground.
        if (Physics.Raycast(player.transform.position + Vector3.up * 0.25f, Vector3.down, out _, minHeightToToggleOff,
            layerMask, QueryTriggerInteraction.Ignore))
        {
            this.jetpackButton.interactable = true;
            airT = 0f;
        }
        else
        {
            if (!this.jetpack.isEnabled && isJetpackUnlocked)
            {
                // airT grows on every airborne frame, even when the speed test fails. For example,
                // with timeToAutoToggle at 1.5, a fall that passes 1.6 seconds while MoveDir.y is
                // -5 switches the jetpack on.
                if ((airT += Time.deltaTime) > timeToAutoToggle && player.MoveDir.y <= -2f)
                {
                    ToggleJetpack();
                    airT = 0f;
                }
            }

            // In the air, the toggle can only switch the jetpack on; it can be switched off only
            // near the ground.
            this.jetpackButton.interactable = !this.jetpack.isEnabled;
        }
    }

    /// <summary>
    /// While a jetpack clip is playing, further presses start no new sound, so clips do not
    /// overlap.
    /// </summary>
    void PlayJetpackSoundOnButton()
    {
        if (!soundOnCooldown)
        {
            StartCoroutine(PlayJetpackSound());
        }
    }

    private IEnumerator PlayJetpackSound()
    {
        this.soundOnCooldown = true;

        // The cooldown lasts exactly as long as the clip reported by the sound manager.
        SoundManager.instance.PlaySound(SoundType.Jetpack, out var clipLength);
        yield return new WaitForSeconds(clipLength);

        this.soundOnCooldown = false;
    }
}
