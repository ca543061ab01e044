using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Flight height limits of one scene: the jetpack's up button works only below maxHeight and its down button
/// only above minHeight.
/// </summary>
public class JetpackFlightContraint : Singleton<JetpackFlightContraint>
{
    [SerializeField] private float minHeight;
    [SerializeField] private float maxHeight;

    public void ConstrainFlightHeight(Button up, Button down)
    {
        var player = GameManager.instance.player;
        float height = player.transform.position.y;
        up.interactable = height < maxHeight;
        down.interactable = height > minHeight;
        // A button that turns non-interactable while held never reports its release (HeldButton), so the
        // climb or descent is stopped here.
        if (!up.interactable && player.MoveDir.y > 0 || !down.interactable && player.MoveDir.y < 0)
            player.MoveDir.y = 0;
    }
}
