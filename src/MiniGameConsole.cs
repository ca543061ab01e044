/*
 * Makes a console that can be used only when the player's saved character data holds the
 * configured key. Using it clears open popups and moves to its minigame.
 */
using UnityEngine;
using ralriro.belterio.db;
using ralriro.belterio.player;
using ralriro.belterio.managers;
using System.Linq;
using ralriro.belterio.interactions;

public class MiniGameConsole : InteractibleObject {

    [Space]
    [SerializeField]
    private MiniGame miniGame;

    [SerializeField]
    private string key;

    public override bool CanInteract => canInteract && base.enabled && SaveLoadManager.data.characterData.Keys.Contains(key);



    public override void Interact() {
        GameManager.instance.mainUI.ClearAllPopups();

        LocationManager.TransitToMiniGame(miniGame);

    }
}
