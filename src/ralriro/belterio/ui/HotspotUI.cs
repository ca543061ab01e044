/*
 * HUD panel for an interactible hotspot. Open closes the other main UI, shows the panel and builds
 * one button per hotspot item the player owns; it also blocks player input and interaction until
 * Close restores them. Each button toggles its item through the hotspot's SelectItem, updates the
 * label and the border marker, and dispatches a clicked signal with the item name. Escape closes
 * the panel while it is open. The parameterless Open is empty, so the hotspot overload is the
 * working entry point.
 */
using DG.Tweening;
using System.Linq;
using ralriro.belterio.interactions.objects;
using ralriro.belterio.managers;
using static ralriro.belterio.managers.SignalControl;
using ralriro.belterio.player;
using ralriro.belterio.utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ralriro.belterio.ui
{
	public class HotspotUI : BaseHUDElement
	{
		public InteractibleHotspot currentHotspot;
		[SerializeField] GameObject basePanel;
		[SerializeField] RectTransform buttonsParent;
		[SerializeField] TextMeshProUGUI text;

		[Space]
		[SerializeField] Button buttonPrefab;

		public static HotspotUI instance { get; private set; }
		public override bool isOpen => basePanel.activeInHierarchy;

		private void Awake()
		{
			instance = this;
		}

		private void Update()
		{
			if (Input.GetKeyDown(KeyCode.Escape) && isOpen)
			{
				Close();
			}
		}

		public override void Open() { }

		public void Open(InteractibleHotspot hotspot)
		{
			GameManager.instance.mainUI.CloseAll();
			currentHotspot = hotspot;
			basePanel.SetActive(true);
			UpdateItemsPanel();
			SetItem(currentHotspot.SelectedItem);
			PlayerController.instance.disableInput = true;
			InteractionManager.instance.CanInteract = false;
		}

		public override void Close()
		{
			currentHotspot = null;
			basePanel.SetActive(false);
			SetItem(null);
			PlayerController.instance.disableInput = false;
			InteractionManager.instance.CanInteract = true;
		}

		public void UpdateItemsPanel()
		{
			// Destroy takes effect at the end of the frame, so the old buttons still sit under
			// buttonsParent while the new ones are added.
			foreach (Transform item in buttonsParent)
			{
				Destroy(item.gameObject);
			}

			if (currentHotspot == null)
				return;

			// The item that is active in the scene when the panel is built starts marked as
			// selected.
			var activeItem = currentHotspot.items.Find(x => x.activeSelf);

			// Every button's click handler captures this variable, so all buttons share one record
			// of the last selected button.
			Button activeButton = null;

			foreach (var item in currentHotspot.items)
			{
				// Items are matched to the inventory by GameObject name.
				if (!SaveLoadManager.data.characterData.inventoryData.itemIDs.Contains(item.name))
					continue;

				var button = Instantiate(buttonPrefab, buttonsParent);
				button.GetComponent<ItemSlotUI>().img.sprite = item.GetComponentInChildren<ImageIcon>(true).spriteIcon;

				// Selection is decided from the item's state before SelectItem: an inactive item
				// is selected, and clicking the active one passes null. The border marker is then
				// set from the item's state after SelectItem.
				button.onClick.AddListener(() =>
				{
					//reset border on last selected button
					if (activeButton != null)
						activeButton.GetComponent<ItemSlotUI>().xImage.gameObject.SetActive(false);

					//update item
					SetItem(!item.activeSelf ? item : null);
					currentHotspot.SelectItem(!item.activeSelf ? item : null);

					//change border
					button.GetComponent<ItemSlotUI>().xImage.gameObject.SetActive(item.activeSelf);

					GameSignal.Dispatch($"clicked:{item.name}");

					//keep track of old button
					activeButton = button;
				});

				//on start
				if (item == activeItem)
				{
					button.GetComponent<ItemSlotUI>().xImage.gameObject.SetActive(true);
					activeButton = button;
				}
			}
		}

		void SetItem(GameObject item)
		{
			// Unity's GameObject truth test treats null and destroyed objects as false, so either
			// case clears the label.
			text.text = item ? item.name : "";
		}

		private void InsertFiller()
		{
			new GameObject("Filler", typeof(RectTransform)).transform.SetParent(buttonsParent);
		}
	}
}
