using UnityEngine;

/// <summary>
/// Game-wide settings, shipped as Resources/GameSettings.
/// </summary>
[CreateAssetMenu(fileName = "GameSettings", menuName = "ScriptableObjects/GameSettingsSO")]
public class GameSettingsSO : ScriptableObject
{
    /// <summary>
    /// Base URL of the asset server (catalogs, bundles, videos), ServerControl.QuasavelURL.
    /// </summary>
    public string quasavelURL;

    public bool loadAddressablesFromLocalPath;

    /// <summary>
    /// Folder holding a &lt;platform&gt;/catalog.json.
    /// </summary>
    public string localAddressablesPath;
}
