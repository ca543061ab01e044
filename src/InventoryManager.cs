using ralriro.belterio.managers;

/// <summary>
/// Owned shop items, kept in the save data. The current pet is owned too, though it never enters
/// itemIDs.
/// </summary>
public class InventoryManager
{
    private static InventoryData data => SaveLoadManager.data.characterData.inventoryData;

    /// <summary>
    /// Signals the change so listeners such as EquipmentLoadHelper pick the new item up.
    /// </summary>
    public void AddItem(string id)
    {
        data.itemIDs.Add(id);
        SignalControl.GameDataChanged.Dispatch();
    }

    /// <summary>
    /// Replaces the current pet and respawns it.
    /// </summary>
    public void NewPet(string id)
    {
        data.currentPetId = id;
        PetManager.instance.SpawnPet();
    }

    public bool ItemAlreadyBought(string id) => data.currentPetId == id || data.itemIDs.Contains(id);
}
