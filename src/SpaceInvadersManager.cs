/*
 * Runs the round flow through the shared event hub. When all invaders die, a victory flash plays
 * and the round resets with the score kept. When the player dies, a game-over flash plays and a
 * fresh game starts with the score at zero. Invader kills add 10 points and the mystery ship adds
 * 300, and each change is written to the score panel. A reset restores the shields, the grid and
 * the player, waits 0.2 seconds, then starts the game again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpaceInvadersManager : MonoBehaviour
{
    [SerializeField]
    private SpaceInvadersPlayer player;
    [SerializeField]
    private SpaceInvadersGrid invaders;
    [SerializeField]
    private SpaceInvadersUI mainUI;

    [SerializeField]
    private List<SpaceInvaderShield> shields; // Contains every shield of the current Scene

    [SerializeField]
    private List<Collider2D> bounds;

    public int score { get; set; } = 0;
    private int invaderPoints = 10;
    private int mysteryShipPoints = 300;

    void Start()
    {
        MinigamesEventManager.OnInvadersDeath += NewRound;
        MinigamesEventManager.OnPlayerDeath += EndGame;
        MinigamesEventManager.OnInvaderDeath += (invader) => UpdateScore(invaderPoints);
        MinigamesEventManager.OnShipDestroyed += () =>  UpdateScore(mysteryShipPoints);
    }

    private void UpdateScore(int points)
    {
        score += points;
        mainUI.UpdateScorePanel(score);
    }

    private void NewRound()
    {
        MinigamesEventManager.ToggleEndGame(); // Disable every game action

        // The round reset runs only after the victory panel sequence finishes.
        mainUI.VictoryAnimation(() => ResetGame(false));
        MiniGameAudioManager.instance.PlaySFXOnce(MiniGameAudioManager.instance.VictorySound);
    }

    private void ResetGame(bool isNewGame)
    {
        StartCoroutine(Coroutine());

        IEnumerator Coroutine()
        {
            foreach (var shield in shields)
            {
                shield.ResetShield();
            }

            invaders.ResetGrid(isNewGame);
            player.ResetPlayer();
            mainUI.UpdateScorePanel(score);

            // Game actions stay stopped during this pause, because isGameRunning becomes true only
            // in OnStartGame.
            yield return new WaitForSeconds(.2f);
            MinigamesEventManager.OnStartGame();
        }
    }

    private void EndGame()
    {
        MinigamesEventManager.ToggleEndGame(); // Disable every game action

        mainUI.GameOverAnimation(NewGame);
    }


    public void NewGame()
    {
        score = 0;
        ResetGame(true);
    }

    private void DestroyBullets()
    {
        foreach (var bullet in FindObjectsOfType<SpaceInvadersBullet>())
        {
            Destroy(bullet.gameObject);
        }
    }


    private void OnDestroy()
    {
        // Clears every subscriber on the static hub, including those added by other components.
        MinigamesEventManager.RemoveAllListeners();
    }
}
