/*
 * Scene-wide UI helper reached through a static instance: it adapts the canvas to the screen shape
 * on Awake, can block input for a while, spawns particle effects and raises the victory pop-up.
 * Awake caches every EventSystem present at that moment and wires the Victory event to
 * VictoryPanel, so OnGameCompleted only has to invoke it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using MyBox;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class UIUtilities : MonoBehaviour
{
    
    [SerializeField] private Image backgroundImage;

    [Header("Prefabs")]
    public GameObject backgroundWideScreen;
    public GameObject foregroundWideScreen;

    /// <summary>
    /// Set by SetAspectRatio; stays false at exactly 16:9, since neither branch runs there.
    /// </summary>
    public bool isWideScreen { get; set; }

    EventSystem[] _eventSystems;
    UnityEvent Victory;
    public static UIUtilities instance;

    private void Awake()
    {
        instance = this;

        // Found once here, so event systems created later are not paused.
        _eventSystems = FindObjectsOfType<EventSystem>();
        Victory = new UnityEvent();

        Victory.AddListener(() => { VictoryPanel.instance.VictoryPopUp(); });

        SetAspectRatio();
    }

    void SetAspectRatio()
    {
        // Aspect Ratio
        var cam = GetComponentInChildren<Camera>();
        var _canvasScaler = GetComponentInChildren<CanvasScaler>();

        // 16/9f is about 1.78, so a 4:3 screen at 1.33 takes this branch; matching width keeps the
        // full width visible, and the fitter makes the background cover the taller screen at 16:9.
        if (cam.aspect < 16 / 9f) // 4:3 Aspect Ratio
        {
            _canvasScaler.matchWidthOrHeight = 0;

            if (backgroundImage != null)
            {
                var _aspectFitter = backgroundImage.gameObject.AddComponent<AspectRatioFitter>();
                _aspectFitter.aspectMode = AspectRatioFitter.AspectMode.EnvelopeParent;
                _aspectFitter.aspectRatio = 16 / 9f;
            }

            isWideScreen = false;
        }

        else if (cam.aspect > 16 / 9f) // Wide Screen
        {
            // Needs an object named "Game Screen"; both overlays become its last children,
            // foreground after background so it draws on top.
            var game = GameObject.Find("Game Screen");

            var bg_obj = Instantiate(backgroundWideScreen, game.transform.position, Quaternion.identity, game.transform);
            var fg_obj = Instantiate(foregroundWideScreen, game.transform.position, Quaternion.identity, game.transform);

            bg_obj.transform.SetAsLastSibling();
            fg_obj.transform.SetAsLastSibling();

            isWideScreen = true;
        }
    }

    public void PauseInteraction(float pause)
    {
        StartCoroutine(PauseInteractionCoroutine(pause));
    }

    IEnumerator PauseInteractionCoroutine(float pause)
    {
        yield return new WaitForEndOfFrame();

        // Every cached EventSystem is off for pause seconds, then switched back on; overlapping
        // calls each re-enable input when their own wait ends.
        foreach (var item in _eventSystems)
        {
            item.enabled = false;
        }

        yield return new WaitForSeconds(pause);

        foreach (var item in _eventSystems)
        {
            item.enabled = true;
        }

        yield return new WaitForEndOfFrame();
    }

    public void SpawnParticles(ParticleSystem ps, Vector3 position)
    {
        // The copy is placed at a world position with no parent and is not destroyed here.
        var p = Instantiate(ps, position, Quaternion.identity);
        p.Play();
    }

    public void OnGameCompleted()
    {
        Victory.Invoke();
    }

   
 

}
