/*
 * Loads Resources/GameSettings on first read and keeps it for later reads.
 */
using UnityEngine;

public static class GameSettingsManager
{
    private static GameSettingsSO gameSettings;

    public static GameSettingsSO GameSettings => gameSettings ??= Resources.Load<GameSettingsSO>("GameSettings");
}
