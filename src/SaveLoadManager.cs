using UnityEngine;

/// <summary>
/// Holds the signed-in user's GameData and uploads it to the server.
/// </summary>
public static class SaveLoadManager
{
    private static string playerName;

    public static GameData data { get; private set; }

    /// <summary>
    /// The name typed on the naming panel until data is loaded, then the loaded character's name.
    /// </summary>
    public static string PlayerName
    {
        get => data == null ? playerName : data.characterData.PlayerName;
        set
        {
            if (data == null) playerName = value;
            else data.characterData.PlayerName = value;
        }
    }

    /// <summary>
    /// A new account has no saved data yet; it starts from a fresh GameData.
    /// </summary>
    public static void LoadGame(GameData loaded)
    {
        data = loaded ?? new GameData { characterData = { PlayerName = playerName } };
    }

    public static void SaveGame()
    {
        if (data == null) return;
        ServerControl.instance.PUTGameData(JsonUtility.ToJson(data).ToBytes());
    }
}
