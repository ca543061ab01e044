/*
 * Holds one shop's name, icon and stock, and carries out purchases. PurchaseItem sends pets to the
 * inventory's pet creation and edibles to a popup. It then broadcasts a purchase signal and adds
 * every non-pet item to the inventory. Stock that depends on feature unlocks is kept in keyed
 * lists and flattened on request.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using ralriro.belterio.main;
using ralriro.belterio.managers;
using System.Linq;

public class Shop : MonoBehaviour
{
	[SerializeField] private ShopDesk desk;

	public string shopName;
	public Sprite shopIcon;

	[Space]
	public List<ShopItem> items;

	[SerializeField] private List<LockedItemsList> lockedItemsLists;

	[Space]
	[SerializeField] private bool sellsEdible = false;

	public (string name, Sprite icon) UpdateShopUI()
	{
		return (shopName, shopIcon);
	}

	public void PurchaseItem(ShopItem item)
	{
		if (item is PetItem petItem)
		{
			PurchasePet(petItem);
		}
		else if(item is EdibleItem edibleItem)
		{
			PurchaseEdible(edibleItem);
        }
		// Sent for every item type, pets included, with the item ID after the prefix, and before
		// the inventory update.
		SignalControl.GameSignal.Dispatch("purchased:" + item.ID);

        if (!(item is PetItem))
			GameManager.instance.inventoryManager.AddItem(item.ID);
	}

	void PurchasePet(PetItem item)
	{
		GameManager.instance.inventoryManager.NewPet(item.ID);
    }

	void PurchaseEdible(EdibleItem item)
	{
        // The flag chooses the eating dialogue; otherwise a plain purchase confirmation is shown.
        if (sellsEdible)
			GameManager.instance.mainUI.SpawnNew(
				"", 
                "Yum yum! This " + item.displayName + " is delicious!", 
				PopupType.EdibleDialogue);
		else
            GameManager.instance.mainUI.SpawnNew(
				"", 
				"Thank you for your purchase!",
                PopupType.Confirm);
    }

    public List<ShopItem> GetUnlockedItems()
    {
		// Keeps list order and leaves out lists whose keys are locked. An item listed under
		// several unlocked keys appears once for each of them.
		return lockedItemsLists
			.Where(x => FeatureUnlock.instance.IsFeatureUnlocked(x.key))
			.SelectMany(x => x.items)
			.ToList();
    }

    [Serializable]
	class LockedItemsList
	{
		public string key;
		public List<ShopItem> items;
	}
}
