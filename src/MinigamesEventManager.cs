using UnityEngine;

/// <summary>
/// Static hub for the minigame's events; isGameRunning gates movement, shooting and attacks.
/// </summary>
public static class MinigamesEventManager
{
    public static System.Action OnGameStart;
    public static System.Action OnGameEnd;
    public static System.Action<SpaceInvader> OnInvaderDeath;
    public static System.Action OnInvadersDeath;
    public static System.Action OnPlayerDeath;
    public static System.Action OnShipDestroyed;

    /// <summary>
    /// Stays set across scene loads because it is static; only OnStartGame and ToggleEndGame change
    /// it.
    /// </summary>
    public static bool isGameRunning;

    public static void OnStartGame() // should be called when game starts
    {
        isGameRunning = true;
        OnGameStart?.Invoke();
    }

    public static void ToggleEndGame() // should be called when game ends
    {
        isGameRunning = false;
        OnGameEnd?.Invoke();
    }

    public static void TriggerInvaderDeath(SpaceInvader invader) // should be called when invader dies
    {
        OnInvaderDeath?.Invoke(invader);
    }

    public static void TriggerInvadersDeath() // should be called when all invaders dies
    {
        OnInvadersDeath?.Invoke();
    }

    public static void TriggerPlayerDeath() // should be called when player dies
    {
        OnPlayerDeath?.Invoke();
    }

    public static void TriggerShipDeath()
    {
        OnShipDestroyed?.Invoke();
    }

    public static void RemoveAllListeners() // remove all binded funcs
    {
        OnGameStart = null;
        OnGameEnd = null;
        OnInvaderDeath = null;
        OnInvadersDeath = null;
        OnPlayerDeath = null;
        OnShipDestroyed = null;

    }
}
