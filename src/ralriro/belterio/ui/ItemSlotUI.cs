/*
 * Draws one inventory slot as an icon, a name label and a stack count, reading its item live from
 * the InventoryUI singleton by type and index.
 */
using ralriro.belterio.data.inventory;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ralriro.belterio.ui {
    public class ItemSlotUI : MonoBehaviour {
        [SerializeField]
        private Sprite Empty;

        [SerializeField]
        private TextMeshProUGUI stackText;
        [SerializeField]
        private TextMeshProUGUI itemName;

        public Image img;
        public Image xImage;

        public ItemType SlotItemType { get; set; }
        public int SlotID { get; set; } = 0;

        /// <summary>
        /// Looked up on every access, so it reflects swaps without rebinding the slot.
        /// </summary>
        public ItemSlot HeldItem => InventoryUI.instance.inventories[SlotItemType].items[SlotID];

        public void UpdateSlot() {
            UpdateSlot(HeldItem);
        }

        public void UpdateSlot(ItemSlot item) {

            if(!item.isEmpty) {
                img.sprite = item.data.spr;
                itemName.text = item.data.name;
                itemName.gameObject.SetActive(true);

                // A single item shows only its name and icon; the count appears from two upward.
                bool isStack = item.amount > 1;
                if(isStack) {
                    stackText.text = item.amount.ToString();
                }
                stackText.gameObject.SetActive(isStack);
            } else {

                // Empty slots fall back to the serialized placeholder sprite and hide both labels.
                img.sprite = Empty;

                itemName.gameObject.SetActive(false);
                stackText.gameObject.SetActive(false);
            }
        }
    }
}
