/*
 * One destination toggle in the travel panel. ToggleTravelLocation offers the outside-campus
 * location when the configured location is the current one, and the configured location otherwise.
 * Each toggle change, on or off, shows or hides the selection image and reports that destination
 * through onToggle.
 */
using System;
using ralriro.belterio.db;
using ralriro.belterio.managers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TravelLocationButtonUI : MonoBehaviour
{
	[SerializeField] TextMeshProUGUI header;

	[SerializeField] Image selectionImage;
	[SerializeField] Image locationImage;

	[Space]
	[SerializeField] Location location;
	[SerializeField] Toggle toggle;
	 
	[Space]
	[SerializeField] Sprite externalLocationSprite;
	[SerializeField] Sprite campusSprite;

	public Action<Location> onToggle;

	void Awake()
	{
		// This local shadows the serialized toggle field: the listener goes on this object's
		// Toggle, while EnableButton uses the field.
		var toggle = GetComponent<Toggle>();
		toggle.onValueChanged.AddListener(OnValueChanged);

		selectionImage.enabled = false;
	}

	void OnValueChanged(bool active)
	{
		selectionImage.enabled = active;
		onToggle?.Invoke(travelLocation);
	}
	
	Location travelLocation;

	public void ToggleTravelLocation()
	{
		var isCurrentLocation = LocationManager.currentLocation == location;
		travelLocation =  isCurrentLocation ? Location.OutsideCampus : location;
		locationImage.sprite = isCurrentLocation ? campusSprite : externalLocationSprite;
		header.text = LocationsHelper.GetDisplayName(travelLocation);
	}

	public void EnableButton()
	{
		var color = locationImage.color;
		color.a = 1.0f;
		locationImage.color = color;
		toggle.enabled = true;
	}
}
