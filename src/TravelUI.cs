/*
 * Runs the travel panel: opening it refreshes each destination button and disables launch.
 * Launching plays the rocket cutscene and closes the panel. When the cutscene ends, the location
 * changes to the selected destination, and after the scene change the rocket camera and position
 * are reset. Later destination buttons unlock by current mission ID.
 */
using ralriro.belterio.db;
using ralriro.belterio.managers;
using ralriro.belterio.player;
using TMPro;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class TravelUI : BaseHUDElement
{
    [SerializeField] GameObject basePanel;

    [SerializeField] TravelLocationButtonUI[] locationButtons;
    [SerializeField] ToggleGroup toggleGroup;

	[SerializeField] Button launch;
    [SerializeField] Button close;
    
	Location selectedLocation;
	
	public override bool isOpen => basePanel.activeInHierarchy;

	public bool spaceTraveled { get; set; }

	void Awake()
	{
		foreach (var locationButton in locationButtons)
			locationButton.onToggle += OnLocationSelected;
		launch.onClick.AddListener(OnTravelButtonClicked);

		UnlockLocationButton();
	}


	public override void Open()
    {
        basePanel.SetActive(true);
        PlayerController.instance.disableInput = true;
        launch.interactable = false;
        
        foreach (var locationButton in locationButtons)
        {
	        locationButton.ToggleTravelLocation();
        }
    }

    public override void Close()
    {
        if (toggleGroup.AnyTogglesOn())
	        toggleGroup.SetAllTogglesOff(true);
        
        basePanel.SetActive(false);
        PlayerController.instance.disableInput = false;
    }

    public void OnLocationSelected(Location location)
    {
	    // This flips rather than sets. Open turns launch off, and a first selection turns it on.
	    // Switching to another toggle fires off and then on, which leaves it on, and deselecting
	    // turns it off.
	    launch.interactable = !launch.interactable;
	    selectedLocation = location;
    }
    
    public void OnTravelButtonClicked()
    {
	    FindObjectOfType<RocketLauncherCutscene>().PlayLaunchSequence(OnLaunchCompleted);
	    spaceTraveled = true;
	    Close();
    }

	void OnLaunchCompleted()
    {
	    // The handler is subscribed just before the change and removed when it runs, so it fires
	    // for this trip only.
	    LocationManager.onSceneChangeComplete += OnSceneChangeComplete;
	    LocationManager.ChangeLocations(
		    LocationManager.currentLocation, 
		    selectedLocation, 
		    SubLocation.None);
    }

	void OnSceneChangeComplete()
	{
		LocationManager.onSceneChangeComplete -= OnSceneChangeComplete;
		
		var rocketLauncher = FindObjectOfType<RocketLauncherCutscene>();
		rocketLauncher.SetCamera();
		rocketLauncher.SetRocketPos();
	}

	void UnlockLocationButton()
	{
		// Mission IDs 3 and 4 unlock the second and third buttons, and this check runs only in
		// Awake.
		if (MissionManager.instance.data.currentMissionID >= 3)
		{
			locationButtons[1].EnableButton();
		}

		if (MissionManager.instance.data.currentMissionID >= 4)
		{
			locationButtons[2].EnableButton();
		}
	}

}
