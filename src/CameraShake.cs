/*
 * Shakes the camera by randomly perturbing its rotation when the controller reports a score or a
 * win, and when a spawned bat hits the puck. Bat hit subscriptions are made each time
 * BatsSpawnedEvent fires. A new shake starts only when none is running, and its intensity falls by
 * a fixed amount each physics step until the rotation is restored. Every step also eases the
 * camera's position toward the world origin.
 */
using System;
using UnityEngine;
using Utils;

/// <summary>
/// Strength and duration in seconds for one kind of shake, passed straight to Shake.
/// </summary>
[Serializable]
public class ShakeValues
{
    public float ShakeIntensity;
    public float ShakeDuration;
}


public class CameraShaker : MonoBehaviour
{
    #region CACHE
    [SerializeField]
    AirHockeyController controller;
    #endregion

    #region EDITOR VARIABLES
    [SerializeField]
    ShakeValues PlayerScores;

    [SerializeField]
    ShakeValues PlayerWins;

    [SerializeField]
    ShakeValues HitBat;

    [SerializeField]
    float SmoothTransitionDelay = 0.3f;
    #endregion

    #region VALUES
    bool bShaking;

    float shakeIntensity;

    float shakeDecay;

    Vector3 SmoothPosition;

    Quaternion originRotation;
    #endregion

    Bat[] Bats;

    #region UNITY EVENTS

    void OnEnable()
    {
        controller.BatsSpawnedEvent += ControllerBatsSpawnedEvent;
        controller.PlayerScoredEvent += ControllerPlayerScoredEvent;
        controller.PlayerWonEvent += ControllerPlayerWonEvent;
    }

    /// <summary>
    /// Runs on every StartGame, because each call spawns fresh bats whose hit events need hooking.
    /// </summary>
    private void ControllerBatsSpawnedEvent(object sender, EventArgs e)
    {
        Bats = controller.Bats;

        if (Bats == null)
        {
            Debug.LogError("Bats are not loaded yet!");
            return;
        }

        for (int i = 0; i < Bats.Length; i++)
        {
            Bats[i].BatHitPuckEvent += CameraShakerBatHitPuckEvent;
        }
    }

    void FixedUpdate()
    {
        if (shakeIntensity > 0)
        {
            // Each raw quaternion component moves by up to 0.2 times the current intensity,
            // relative to the rotation saved when the shake began.
            transform.rotation = new Quaternion(
            originRotation.x + UnityEngine.Random.Range(-shakeIntensity, shakeIntensity) * .2f,
            originRotation.y + UnityEngine.Random.Range(-shakeIntensity, shakeIntensity) * .2f,
            originRotation.z + UnityEngine.Random.Range(-shakeIntensity, shakeIntensity) * .2f,
            originRotation.w + UnityEngine.Random.Range(-shakeIntensity, shakeIntensity) * .2f);

            shakeIntensity -= shakeDecay;
        }
        else if (bShaking)
        {
            transform.rotation = originRotation;
            bShaking = false;
        }

        SmoothTransition();
    }

    void OnDisable()
    {
        controller.BatsSpawnedEvent -= ControllerBatsSpawnedEvent;
        controller.PlayerScoredEvent -= ControllerPlayerScoredEvent;
        controller.PlayerWonEvent -= ControllerPlayerWonEvent;

        if (Bats == null)
        {
            return;
        }

        for (int i = 0; i < Bats.Length; i++)
        {
            Bats[i].BatHitPuckEvent -= CameraShakerBatHitPuckEvent;
        }
    }
    #endregion

    #region METHODS
    /// <summary>
    /// After the first step the position equals SmoothPosition, so each step moves x and y 30
    /// percent of the way to the origin (1.0, 0.7, 0.49 with the default) while z is kept.
    /// </summary>
    void SmoothTransition()
    {
        Vector3 target = Vector3.zero - transform.position;

        SmoothPosition += target * SmoothTransitionDelay;
        SmoothPosition.z = transform.position.z;

        transform.position = SmoothPosition;
    }

    void Shake(float _strength, float _duration)
    {
        // Requests that arrive mid-shake are dropped, not queued.
        if (bShaking)
        {
            return;
        }

        bShaking = true;


        originRotation = transform.rotation;
        shakeIntensity = _strength / 30f; //pretty concerning but works like a charm 
        // Decay per fixed step is the intensity divided by the number of steps in the duration.
        // Strength 3 over 0.5 s at a 0.02 s step gives intensity 0.1 and decay 0.004, which lasts
        // 25 steps.
        shakeDecay = shakeIntensity * (1f / _duration);

        shakeDecay /= 1f / Time.fixedDeltaTime;

        bShaking = true;
    }
    #endregion

    #region CUSTOM EVENTS
    private void CameraShakerBatHitPuckEvent(object sender, EventArgs e)
    {
        Shake(HitBat.ShakeIntensity, HitBat.ShakeDuration);
    }

    private void ControllerPlayerWonEvent(Player _p)
    {
        Shake(PlayerWins.ShakeIntensity, PlayerWins.ShakeDuration);
    }

    private void ControllerPlayerScoredEvent(Player _p)
    {
        Shake(PlayerScores.ShakeIntensity, PlayerScores.ShakeDuration);
    }
    #endregion
}
