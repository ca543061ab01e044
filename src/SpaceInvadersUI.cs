/*
 * Drives the minigame UI. It disables the side buttons when the game ends and enables them when it
 * starts, writes the score text, and flashes the victory or game-over panel before running a
 * callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SpaceInvadersUI : MonoBehaviour
{
    [SerializeField]
    private GameObject mainMenu;
    [SerializeField]
    private GameObject gameOverUI;
    [SerializeField]
    private GameObject victoryUI;

    [SerializeField]
    private Text scoreBoard;

    [SerializeField]
    private List<Button> sideButtons;
    private void Start()
    {
        MinigamesEventManager.OnGameEnd += () => ToggleButtons(false);
        MinigamesEventManager.OnGameStart += () => ToggleButtons(true);
    }

    public void GameOverAnimation(Action OnEndGame)
    {
        StartCoroutine(EndPanelCoroutine(gameOverUI, OnEndGame));
    }

    public void VictoryAnimation(Action OnEndGame)
    {
        StartCoroutine(EndPanelCoroutine(victoryUI, OnEndGame));
    }

    /// <summary>
    /// Blinks the panel on and off every 0.5 seconds, holds it for a final second, hides it and
    /// then calls OnEndGame. The whole sequence takes about 3 seconds, and the callback runs only
    /// if this component stays active that long.
    /// </summary>
    IEnumerator EndPanelCoroutine(GameObject panel, Action OnEndGame)
    {
        var time = 0.5f;
        panel.SetActive(true);
        yield return new WaitForSeconds(time);
        panel.SetActive(false);
        yield return new WaitForSeconds(time);
        panel.SetActive(true);
        yield return new WaitForSeconds(time);
        panel.SetActive(false);
        yield return new WaitForSeconds(time);
        panel.SetActive(true);
        yield return new WaitForSeconds(1);
        panel.SetActive(false);
        OnEndGame();
    }

    public void UpdateScorePanel(int score)
    {
        scoreBoard.text = score.ToString();
    }

    public void ToggleButtons(bool isActive)
    {
        // Sets every listed button at once, with no per-button state kept.
        foreach (var button in sideButtons)
        {
            button.interactable = isActive;
        }
    }
}
