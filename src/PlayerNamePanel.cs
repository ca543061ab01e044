/*
 * Shows the saved player name when it starts, or "Hero" when the saved name is null.
 */
using ralriro.belterio.db;
using TMPro;
using UnityEngine;

public class PlayerNamePanel : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI usernameText;

    void Start()
    {
        this.usernameText.text = SaveLoadManager.PlayerName ?? "Hero";
    }
    
    void UpdatePlayerName()
    {
        
    }
}
