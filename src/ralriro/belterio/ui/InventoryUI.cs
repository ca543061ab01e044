/*
 * Keeps one inventory per item type with a matching set of slot widgets under one layout group,
 * and shows only the viewed type's set. Awake clears placeholder children, then builds an empty
 * inventory and hidden slots for each enum value. Item changes go to the typed inventory and
 * redraw only when that type is on screen.
 */
using ralriro.belterio.data.inventory;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace ralriro.belterio.ui {
    public class InventoryUI : MonoBehaviour {
        /// <summary>
        /// Assigned in Awake before any slot is built; ItemSlotUI reads inventories through it.
        /// </summary>
        public static InventoryUI instance { get; private set; }

        public Dictionary<ItemType, Inventory> inventories { get; } = new Dictionary<ItemType, Inventory>();

        [SerializeField]
        private Transform layoutGroup;
        [SerializeField]
        private ItemSlotUI itemSlotPrefab;
        [SerializeField]
        private TextMeshProUGUI goldCountText;

        /// <summary>
        /// Slot widgets per type, in the same order as the inventory's items, so a slot's list
        /// position equals its SlotID.
        /// </summary>
        private Dictionary<ItemType, List<ItemSlotUI>> UISlotsDict = new Dictionary<ItemType, List<ItemSlotUI>>();

        /// <summary>
        /// Starts at the enum's default value, so the first DisplayInventoryForType call hides that
        /// type's slots, which are already inactive.
        /// </summary>
        private ItemType viewedType;

        public Action OnInventoryOpen { get; set; }
        public Action OnInventoryClose { get; set; }
        public Action OnInventoryUpdate { get; set; }

        private void Awake() {
            instance = this;

            //clear the buttons
            for(int i = 0; i < layoutGroup.childCount; i++) {
                // Destroy is deferred to the end of the frame, so childCount stays fixed during
                // this loop and the slots created below are not removed.
                Destroy(layoutGroup.GetChild(i).gameObject);
            }

            foreach(ItemType invType in Enum.GetValues(typeof(ItemType))) {
                Initialize(invType);
            }
        }

        public void Initialize(ItemType invType, Inventory inventoryToImport = null) {
            Inventory invUsed;

            inventories[invType] =
            invUsed = inventoryToImport ?? new Inventory();

            //scan the buttons to be used and save them
            UISlotsDict[invType] = new List<ItemSlotUI>(invUsed.inventorySize);

            // The slot list for this type is replaced on each call, and items must hold at least
            // inventorySize entries.
            for(int i = 0; i < invUsed.inventorySize; i++) {
                ItemSlotUI slot = Instantiate(itemSlotPrefab, layoutGroup);

                // Uses the explicit overload, so the slot draws before its SlotID and type are
                // set.
                slot.UpdateSlot(invUsed.items[i]);

                slot.SlotID = i;
                slot.SlotItemType = invType;
                slot.gameObject.SetActive(false);

                UISlotsDict[invType].Add(slot);
            }
        }

        public bool AddItem(ItemData item, int amount) {
            bool result = inventories[item.type].AddItem(item, amount);

            // Hidden types skip the redraw; DisplayInventoryForType refreshes them when they are
            // shown.
            if(viewedType == item.type) {
                UpdateSlots();
            }

            return result;
        }

        public bool RemoveItem(ItemData item, int amount) {
            bool result = inventories[item.type].RemoveItem(item, amount);

            if(viewedType == item.type) {
                UpdateSlots();
            }

            return result;
        }

        public void SwapItems(int index1, int index2) {
            inventories[viewedType].SwapItems(index1, index2);
            UpdateSlots();
        }

        public void UpdateSlots() {
            UISlotsDict[viewedType].ForEach(slot => slot.UpdateSlot());
        }

        public void DisplayInventoryForType(ItemType type) {

            //hide the current one
            SetVisibilityForInvType(viewedType, false);

            //view the inventory we want to view and show it
            viewedType = type;
            SetVisibilityForInvType(viewedType, true);

            UpdateSlots();

            void SetVisibilityForInvType(ItemType invType, bool active) {
                UISlotsDict[invType].ForEach(x => x.gameObject.SetActive(active));
            }
        }

        public void Toggle() {
            Toggle(out _);
        }

        /// <summary>
        /// Flips the first child's active state; newState receives the value after the flip.
        /// </summary>
        public void Toggle(out bool newState) {
            GameObject panel = transform.GetChild(0).gameObject;
            panel.SetActive(newState = !panel.activeSelf);
        }
    }
}
