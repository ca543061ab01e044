/*
 * Registers every owned inventory item with the player's equipment manager so it can be chosen in
 * the UI and shown on the character. Initialize runs one pass and then repeats it each time the
 * game-data-changed signal fires. Each pass walks the saved item IDs, looks each one up in items,
 * and loads it once. Clothing goes into the UI and appearance lists for its own gender. An
 * accessory's sprite goes into both genders' UI lists, and one hidden instance goes under the head
 * or body parent and is shared by both appearances.
 */
using System.Collections.Generic;
using System.Linq;
using ralriro.belterio.managers;
using ralriro.belterio.ui;
using UnityEngine;

[System.Serializable]
public class EquipmentLoadHelper
{
    public List<ShopItem> items;

    /// <summary>
    /// Items already loaded in an earlier pass, so later passes add only newly bought items.
    /// </summary>
    List<ShopItem> initializedItems = new List<ShopItem>();

    private PlayerEquipmentManager equipmentManager => PlayerEquipmentManager.instance;
    private PlayerEquipmentManager.PlayerVisualsHandler visuals => equipmentManager.visualsHandler;

    public void Initialize()
    {
        AddBoughtItemsToUI();
        SignalControl.GameDataChanged.AddListener(AddBoughtItemsToUI);
    }

    void AddBoughtItemsToUI()
    {
        foreach (var itemID in SaveLoadManager.data.characterData.inventoryData.itemIDs)
        {
            // Find returns null for a saved ID with no entry in items, and that ID is then
            // skipped.
            var item = items.Find(x => x.ID == itemID);

            if (item != null && !initializedItems.Contains(item))
            {
                if (item is ClothesItem cloth)
                {
                    LoadClothing(cloth);
                }
                else if(item is AccessoryItem acc)
                {
                    LoadAccessory(acc);
                }

                // The item is recorded even when it is neither clothing nor an accessory, so it is
                // not checked again on later passes.
                initializedItems.Add(item);
            }
        }
    }

    void LoadClothing(ClothesItem item)
    {
        var UIRef = item.isMale ? equipmentManager.maleData : equipmentManager.femaleData;
        var visualsRef = item.isMale ? visuals.maleAppearance : visuals.femaleAppearance;

        UIRef.UI_Bodies.Add(item.sprite);
        visualsRef.Bodies.AddRange(item.clothes);
    }

    void LoadAccessory(AccessoryItem item)
    {
        equipmentManager.maleData.UI_Accessories.Add(item.sprite);
        equipmentManager.femaleData.UI_Accessories.Add(item.sprite);

        if (item.isHead)
        {
            void AddAccessory()
            {
                var acc = Object.Instantiate(item.itemPrefab, equipmentManager.headAccessoriesParent.transform);
                equipmentManager.visualsHandler.maleAppearance.Accessories.Add(acc);
                equipmentManager.visualsHandler.femaleAppearance.Accessories.Add(acc);
                // The same instance is added to both appearance lists, and it starts hidden until
                // something activates it.
                acc.SetActive(false);
            }

            AddAccessory();
        }
        else
        {
            void AddAccessory()
            {
                var acc = Object.Instantiate(item.itemPrefab, equipmentManager.bodyAccessoriesParent.transform);
                this.visuals.maleAppearance.Accessories.Add(acc);
                this.visuals.femaleAppearance.Accessories.Add(acc);
                acc.SetActive(false);
            }

            AddAccessory();
        }
    }
}
