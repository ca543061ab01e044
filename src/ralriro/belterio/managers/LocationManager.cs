using System;
using System.Collections;
using ralriro.belterio.db;
using ralriro.belterio.interactions.location;
using ralriro.belterio.player;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace ralriro.belterio.managers
{
    /// <summary>
    /// Moves the player between Locations (one scene each, named after its Location), exercises and mini-games.
    /// A location change raises onSceneChangeStart, loads the scene, places the player, records the location in
    /// the session, then raises onSceneChangeComplete and sends "entered:&lt;Location&gt;".
    /// </summary>
    public static class LocationManager
    {
        public static Location currentLocation { get; private set; }

        /// <summary>
        /// Where in the current Location the player is: the area the nearest teleporter leaves from.
        /// </summary>
        public static SubLocation currentSubLocation =>
            LocationsHelper.teleporters == null || !PlayerController.instance ? SubLocation.None : LocationPathFinder.GetCurrentSubLocation();
        public static bool InTransition { get; set; }

        public static Action OnInitialized;
        public static Action<Location> onSceneChangeStart;
        public static Action onSceneChangeComplete;
        public static Action onPlayerTeleported;

        private static string currentExerciseID;

        /// <summary>
        /// Through a door: the player arrives at the new scene's door that leads back; with a sub-location, at the
        /// spawn of the new scene's door standing in it, if there is one.
        /// </summary>
        public static void ChangeLocations(Location from, Location to, SubLocation subLocation, Action onComplete = null)
        {
            ChangeLocation(to, () =>
            {
                var door = subLocation == SubLocation.None ? null : EntryDoor.entryDoors.Find(x => x.buildingFrom == to && x.subLocationFrom == subLocation);
                if (door == null) door = EntryDoor.entryDoors.Find(x => x.buildingFrom == to && x.buildingTarget == from);
                if (door != null) PlacePlayer(door.spawnPos, Quaternion.Euler(door.spawnAngles));
            }, onComplete);
        }

        public static void ChangeLocations(Location target, Vector3 position, Quaternion rotation, Action onComplete = null)
        {
            ChangeLocation(target, () => PlacePlayer(position, rotation), onComplete);
        }

        /// <summary>
        /// Only loads the Location's scene and calls back; the caller completes the transition.
        /// </summary>
        public static void MakeSceneChange(Location target, Action onLoaded)
        {
            InTransition = true;
            CoroutineStarter.StartCoroutine(LoadScene(target.ToString(), () =>
            {
                currentLocation = target;
                onLoaded();
            }));
        }

        /// <summary>
        /// Shows the HUD's exercise loading bar, which completes once the exercise's scene has loaded.
        /// </summary>
        public static void TransitToExercise(string exerciseID)
        {
            currentExerciseID = exerciseID;
            var mainUI = GameManager.instance.mainUI;
            var loadingPanel = UnityEngine.Object.Instantiate(mainUI.exerciseLoadingPanel, mainUI.transform);
            loadingPanel.Show();
            ExerciseSceneLoader.LoadScene(exerciseID, () =>
            {
                loadingPanel.isCompleted = true;
                SignalControl.GameSignal.Dispatch("exercise_started:" + exerciseID);
            });
        }

        public static void TransitFromExercise()
        {
            ExerciseSceneLoader.UnloadScene(() => SignalControl.GameSignal.Dispatch("exercise_completed:" + currentExerciseID));
        }

        public static void TransitToMiniGame(MiniGame game)
        {
            InTransition = true;
            CoroutineStarter.StartCoroutine(LoadScene(game.ToString(), () => InTransition = false));
        }

        private static void ChangeLocation(Location target, Action placePlayer, Action onComplete)
        {
            onSceneChangeStart?.Invoke(target);
            MakeSceneChange(target, () =>
            {
                placePlayer();
                var session = SaveLoadManager.data?.currentGameSessionData;
                if (session != null) session.PlayerLocation = target.ToString();
                InTransition = false;
                onSceneChangeComplete?.Invoke();
                SignalControl.GameSignal.Dispatch("entered:" + target);
                onComplete?.Invoke();
            });
        }

        private static IEnumerator LoadScene(string sceneName, Action onLoaded)
        {
            yield return SceneManager.LoadSceneAsync(sceneName);
            onLoaded();
        }

        private static void PlacePlayer(Vector3 position, Quaternion rotation)
        {
            if (PlayerController.instance) PlayerController.instance.transform.SetPositionAndRotation(position, rotation);
        }
    }
}
