/*
 * A single avatar customization toggle whose slot index is its sibling position. It shows the
 * sprite or color for that index and equips it when toggled on. Choosing a different gender first
 * rewrites the gender ID, rebuilds the equipment panel, resets the appearance and refreshes every
 * slot's sprite, then equips. On each AvatarUI tab change it re-syncs with the equipped item, and
 * it unsubscribes when destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ralriro.belterio.ui
{
	public class EquipmentSlotUI : MonoBehaviour
	{
		public PlayerVisualType type;
		int indexValue;
		Toggle toggle;

		[Space] [SerializeField] private Image image;

		private void Start()
		{
			toggle = GetComponent<Toggle>();
			toggle.onValueChanged.AddListener(OnToggleChanged);
			// The index comes from hierarchy order, so reordering the children changes which item
			// this slot shows and equips.
			indexValue = transform.GetSiblingIndex();
			AvatarUI.instance.OnTabChange += SetActiveToggle;

			SetActiveToggle();
			UpdateSprites();
		}

		/// <summary>
		/// This only switches the toggle on, when this slot's index is the equipped one. Changing
		/// isOn raises onValueChanged, which runs OnToggleChanged and Equip.
		/// </summary>
		public void SetActiveToggle()
		{
			//select equipped
			if (PlayerEquipmentManager.instance.GetSelectedIndex(type) == indexValue)
			{
				toggle.isOn = true;
			}
		}

		private void OnToggleChanged(bool toggledOn)
		{
			if (toggledOn)
			{
				if (type == PlayerVisualType.Gender)
				{
					if (PlayerEquipmentManager.instance.visuals.genderID != indexValue)
					{
						OnGenderChanged();
					}
				}

				PlayerEquipmentManager.instance.Equip(type, indexValue);
			}
		}

		private void OnGenderChanged()
		{
			//change gender
			PlayerEquipmentManager.instance.visuals.genderID = indexValue;

			//clear ui panel
			AvatarUI.instance.ClearEquipmentPanel();

			//rebuild ui panel
			AvatarUI.instance.UpdateEquipmentPanel();

			//redo equipment
			PlayerEquipmentManager.instance.ResetAppearance();

			//update sprites
			AvatarUI.allEquipmentSlots.ForEach(x => x.UpdateSprites());
		}

		private void OnDestroy()
		{
			AvatarUI.instance.OnTabChange -= SetActiveToggle;
		}

		public void UpdateSprites()
		{
			var mgr = PlayerEquipmentManager.instance;

			// A genderID of 0 selects the male data; any other value selects the female data.
			var db = mgr.visuals.genderID == 0 ? mgr.maleData : mgr.femaleData;
			
			switch (type)
			{
				case PlayerVisualType.Gender:
					// Gender slots keep their preset sprite and are only shown and made
					// interactable when a sprite is assigned.
					image.enabled = image.sprite != null;
					// toggle stays null until this slot's Start runs, but UpdateSprites can reach
					// this slot earlier through another slot's OnGenderChanged.
					if (toggle != null)
					{
						toggle.interactable = image.enabled;
					}

					break;
				case PlayerVisualType.EyeShape:
					image.sprite = db.UI_Faces[indexValue];
					break;
				case PlayerVisualType.HairStyle:
					image.sprite = db.UI_Hairs[indexValue];
					break;
				case PlayerVisualType.Clothes:
					image.sprite = db.UI_Bodies[indexValue];
					break;
				case PlayerVisualType.Accessories:
					image.sprite = db.UI_Accessories[indexValue];
					break;
				case PlayerVisualType.SkinColor:
					image.color = mgr.skinTones[indexValue];
					break;
				case PlayerVisualType.EyeColor:
					image.color = mgr.eyeColors[indexValue];
					break;
				case PlayerVisualType.HairColor:
					image.color = mgr.hairColors[indexValue];
					break;
				default:
					throw new UnityException("Unimplemented visual type.");
			}

			// A slot with no sprite is hidden and made non-interactable. For the color types this
			// tests the existing sprite, because only the color was changed.
			if (type != PlayerVisualType.Gender)
			{
				image.enabled = image.sprite != null;
				if (toggle != null)
				{
					toggle.interactable = image.enabled;
				}
			}
		}
	}
}
