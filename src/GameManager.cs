using ralriro.belterio.player;
using UnityEngine;

/// <summary>
/// Root of the game world: the player and the HUD live under it, and it survives scene changes (the first
/// instance is kept). Ending cutscenes switch it off for a while, so whatever must keep running lives elsewhere.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager instance { get; private set; }

    public PlayerController player;
    public MainUI mainUI;

    public InventoryManager inventoryManager { get; } = new InventoryManager();
    public VideoManager videoManager { get; } = new VideoManager();

    private void Awake()
    {
        if (instance)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(gameObject);
    }
}
