/*
 * One shop entry. Initialize names the object after the item, shows its sprite and cost, and marks
 * it bought and disables it if the inventory already owns the item. OnPurchaseItem plays the buy
 * sound, marks the entry bought and dispatches "bought:" plus the item ID.
 */
using ralriro.belterio.db;
using ralriro.belterio.managers;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ShopButtonUI : MonoBehaviour
{
    [SerializeField] Image itemImage;
    [SerializeField] TextMeshProUGUI costText;
    [SerializeField] Image checkmark;
    public Image newItem;
    public Button button;
    
    string itemID;

    public void Initialize(ShopItem item, bool hasBeenSeen)
    {
        this.name = item.displayName;
        this.itemImage.sprite = item.sprite;
        this.costText.text = item.cost.ToString();
        this.itemID = item.ID;

        if (GameManager.instance.inventoryManager.ItemAlreadyBought(itemID))
        {
            this.checkmark.gameObject.SetActive(true);
            this.button.interactable = false;
        }

        this.newItem.gameObject.SetActive(hasBeenSeen);
    }

    public void OnPurchaseItem()
    {
        SoundManager.instance.PlaySound(SoundType.Buy);
        this.checkmark.gameObject.SetActive(true);
        this.button.interactable = false;

        // This method only updates the button and announces the item ID; it makes no inventory
        // change itself.
        SignalControl.GameSignal.Dispatch($"bought:{itemID}");
    }
}
