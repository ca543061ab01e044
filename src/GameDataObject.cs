/*
 * Root save data: the character, plus one entry per game session holding its exercise and mission
 * progress, player pose and location, and session-only keys.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class GameData
{
    public CharacterData characterData = new CharacterData();
    public List<GameSessionData> gameSessionDatas = new List<GameSessionData>();

    /// <summary>
    /// This is a property, so JsonUtility does not write it to the save JSON, and it stays null
    /// until code assigns it.
    /// </summary>
    public GameSessionData currentGameSessionData { get; set; } = null;

    public bool ContainsKey(string Key)
    {
        // The == true check makes a null current session count as not having the key.
        return characterData.Keys.Contains(Key) || currentGameSessionData?.missionSpecificKeys.Contains(Key) == true;
    }
}

[System.Serializable]
public class GameSessionData
{
    public string sessionName = null;
    public int missionIndex = 0;
    public GameConsoleData consoleData = new GameConsoleData();
    public Vector3 PlayerPosition = new Vector3();
    public Quaternion PlayerRotation = new Quaternion();
    public string PlayerLocation = null;
    public MissionProgressData missionData = new MissionProgressData();
    public List<string> missionSpecificKeys = new List<string>();
}
