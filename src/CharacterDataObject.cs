/*
 * Serializable save-data classes for the player character: name, tokens, inventory, appearance
 * choices, seen items, hotspot assignments and unlocked keys. Every field has a default, so a new
 * character needs no setup.
 */
using System.Collections.Generic;

[System.Serializable]
public class CharacterData
{
    public string PlayerName;
    public int TokenAmount = 0;
    public InventoryData inventoryData = new InventoryData();
    public PlayerVisuals playerVisuals = new PlayerVisuals();
    public MiscData miscData = new MiscData();
    /// <summary>
    /// Keys that persist across game sessions; GameData.ContainsKey also checks the
    /// session-specific keys.
    /// </summary>
    public List<string> Keys = new List<string>();
}

[System.Serializable]
public class HotspotData
{
    public string ID = "";
    public string itemID = "";
}

[System.Serializable]
public class InventoryData
{
    /// <summary>
    /// A new inventory starts out holding one item, "Bookcase".
    /// </summary>
    public List<string> itemIDs = new List<string> { "Bookcase" };
    public string currentPetId = "";
}

[System.Serializable]
public class MiscData {
    public List<string> seenItemIDs = new List<string>();
    public List<HotspotData> hotspotDatas = new List<HotspotData>();
}

[System.Serializable]
public class PlayerVisuals {
    public int genderID = 0;
    public int hairID = 0;
    public int faceID = 0;
    public int clothesID = 0;
    public int accessoriesID = 0;
    public int skinColorID = 0;
    public int eyeColorID = 0;
    public int hairColorID = 0;
    public int bodyMeshID = 0;
}
