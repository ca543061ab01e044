using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Rocket of a spaceport scene: it lifts off from its pad before a space trip and, in the arrival scene, comes
/// down onto its pad after the loading screen, seen through the cutscene camera.
/// </summary>
public class RocketLauncherCutscene : MonoBehaviour
{
    [SerializeField] private Transform rocket;
    [SerializeField] private Camera cutsceneCamera;
    [SerializeField] private float flightHeight = 100f;
    [SerializeField] private float launchTime = 3f;
    [SerializeField] private float landTime = 3f;

    private Vector3 padPosition;
    private bool readyToLand;

    private void Awake() => padPosition = rocket.position;

    public void PlayLaunchSequence(Action onComplete)
    {
        SetCamera();
        rocket.DOMove(padPosition + Vector3.up * flightHeight, launchTime).OnComplete(() => onComplete());
    }

    public void SetCamera() => cutsceneCamera.gameObject.SetActive(true);

    /// <summary>
    /// Puts the rocket in the sky above its pad, ready for PlayLandSequence.
    /// </summary>
    public void SetRocketPos()
    {
        rocket.position = padPosition + Vector3.up * flightHeight;
        readyToLand = true;
    }

    /// <summary>
    /// Lands a rocket set up by SetRocketPos and ends the trip (TravelUI.spaceTraveled is cleared); otherwise
    /// does nothing, as the loading screen also calls it when its fade-in ends, while the old scene is still up.
    /// </summary>
    public void PlayLandSequence()
    {
        if (!readyToLand) return;
        readyToLand = false;
        GameManager.instance.mainUI.travel.spaceTraveled = false;
        rocket.DOMove(padPosition, landTime).OnComplete(() => cutsceneCamera.gameObject.SetActive(false));
    }
}
