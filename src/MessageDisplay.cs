/*
 * Shows a message panel driven by the controller's events. The panel is hidden on enable, shown
 * with a score message when someone scores, and hidden on board reset. A win shows a result
 * message and sets bVictory, which keeps that message up through later score and board-reset
 * events until a game reset clears it. Handlers are added in OnEnable and removed in OnDisable.
 */
#region

using UnityEngine;
using UnityEngine.UI;

#endregion

public class MessageDisplay : MonoBehaviour
{
    [SerializeField]
    private AirHockeyController controller;

    [SerializeField]
    private Text text;

    [SerializeField]
    private Transform Body;

    [SerializeField]
    private Player MyPlayer;

    private bool bVictory;

    private void OnEnable()
    {
        Body.gameObject.SetActive(false);


        controller.PlayerScoredEvent +=
            ControllerPlayerScoredEvent;

        controller.BoardResetEvent +=
            ControllerBoardReset;

        controller.PlayerWonEvent +=
            ControllerPlayerWonEvent;

        controller.GameResetEvent +=
            ControllerGameReset;
    }

    private void OnDisable()
    {
        controller.PlayerScoredEvent -=
            ControllerPlayerScoredEvent;

        controller.BoardResetEvent -=
            ControllerBoardReset;

        controller.PlayerWonEvent -=
            ControllerPlayerWonEvent;

        controller.GameResetEvent -=
            ControllerGameReset;

        bVictory = false;
    }

    private void ControllerGameReset(object sender, System.EventArgs e)
    {
        bVictory = false;
        Body.gameObject.SetActive(false);
    }

    private void ControllerPlayerWonEvent(Player _p)
    {
        bVictory = true;
        Body.gameObject.SetActive(true);
        // PlayerOne winning shows a win and PlayerTwo a loss; any other value leaves the previous
        // text in place.
        if (_p == Player.PlayerOne)
            text.text = "You won!";
        else if (_p == Player.PlayerTwo)
            text.text = "You lost!";
    }

    private void ControllerBoardReset(object sender, System.EventArgs e)
    {
        if (bVictory)
            return;
        Body.gameObject.SetActive(false);
    }

    private void ControllerPlayerScoredEvent(Player _p)
    {
        if (bVictory)
            return;

        Body.gameObject.SetActive(true);
        if (_p == Player.PlayerOne)
            text.text = "You Scored!";
        else if (_p == Player.PlayerTwo)
            text.text = "Player 2 Scored";
    }
}
