/*
 * Plays an ending cutscene when any mission after the first is completed, then returns the player
 * to where they were. The subscription waits for LocationManager to initialize. On each completion
 * it stores the current location, position and rotation in static fields, waits six seconds and
 * moves to that mission's location. TeleportToEndingScene spawns the cutscene, then restores the
 * stored place and shows a popup, so it relies on a completion having set those fields first.
 */
using ralriro.belterio.db;
using ralriro.belterio.managers;
using ralriro.belterio.player;
using System.Collections.Generic;
using UnityEngine;

public class MissionEndingCutsceneHelper : MonoBehaviour {
    private static Location locationBeforeTeleport;
    private static Vector3 posBeforeTeleport;
    private static Quaternion rotBeforeTeleport;

    public static void SubscribeToFirstMissionCompletionCutscene() {
        LocationManager.OnInitialized += () => {
            Transform player = PlayerController.instance.transform;
            List<MissionID> missions = MissionManager.instance.missions;
            MissionManager.instance.OnMissionCompleted += (MissionID mission) => {
                // The first mission in the list has no ending cutscene and leaves the stored
                // position untouched.
                if (mission == missions[0])
                    return;

                locationBeforeTeleport = LocationManager.currentLocation;
                posBeforeTeleport = player.position;
                rotBeforeTeleport = player.rotation;

                // Missions at indexes 1, 2 and 3 each go to their own location. A mission at any
                // other index has its position stored but triggers no cutscene.
                if (mission == missions[1]) {
                    CoroutineStarter.RunDelayed(6f, delegate {
                        LocationManager.ChangeLocations(Location.AnimalShelter, Vector3.zero, Quaternion.identity, delegate {
                            MissionEndingCutsceneHelper.TeleportToEndingScene(mission);
                        });
                    });
                }

                if (mission == missions[2]) {
                    CoroutineStarter.RunDelayed(6f, delegate {
                        LocationManager.ChangeLocations(Location.Astoquarium, Vector3.zero, Quaternion.identity, delegate {
                            MissionEndingCutsceneHelper.TeleportToEndingScene(mission);
                        });
                    });
                }

                if (mission == missions[3]) {
                    CoroutineStarter.RunDelayed(6f, delegate {
                        LocationManager.ChangeLocations(Location.SpaceStationFarm, Vector3.zero, Quaternion.identity, delegate {
                            MissionEndingCutsceneHelper.TeleportToEndingScene(mission);
                        });
                    });
                }


            };
        };
    }

    public static void TeleportToEndingScene(MissionID mission) {
        Instantiate(mission.endingCutscene);
        // The game manager stays inactive for the 30-second cutscene and is reactivated before the
        // location change back.
        GameManager.instance.gameObject.SetActive(false);
        CoroutineStarter.RunDelayed(30f, delegate {
            GameManager.instance.gameObject.SetActive(true);
            LocationManager.ChangeLocations(locationBeforeTeleport, posBeforeTeleport, rotBeforeTeleport, delegate {
                // The number shown is the zero-based list index, so missions[2] reads as Mission
                // 2.
                GameManager.instance.mainUI.SpawnNew("A true champion!", $"You’ve completed all the assignments of Mission {MissionManager.instance.missions.IndexOf(mission)}!");
            });
        });
    }
}
