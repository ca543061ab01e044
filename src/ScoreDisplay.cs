/*
 * Keeps one player's score label in step with the controller. On a score event for MyPlayer, it
 * reads that score and pads it to two digits. A game reset writes "00". Handlers are attached only
 * while the component is enabled.
 */
#region

using UnityEngine;
using UnityEngine.UI;

#endregion

public class ScoreDisplay : MonoBehaviour
{
    [SerializeField]
    private AirHockeyController controller;

    [SerializeField]
    private Text text;

    [SerializeField]
    private Player MyPlayer;

    private void OnEnable()
    {
        controller.PlayerScoredEvent +=
            ControllerPlayerScoredEvent;

        controller.GameResetEvent +=
            ControllerGameReset;
    }

    private void ControllerGameReset(object sender, System.EventArgs e)
    {
        text.text = "00";
    }

    private void OnDisable()
    {
        controller.PlayerScoredEvent -=
            ControllerPlayerScoredEvent;

        controller.GameResetEvent -=
            ControllerGameReset;
    }

    private void ControllerPlayerScoredEvent(Player _p)
    {
        if (MyPlayer == _p)
        {
            // Example: a score of 7 shows "07" and 12 shows "12".
            if (controller.GetPlayerScore(MyPlayer) < 10)
                text.text = "0" + controller.GetPlayerScore(MyPlayer);
            else
                text.text = controller.GetPlayerScore(MyPlayer).ToString();
        }
    }
}
