/*
 * Turns a chosen mission into a running session: once sign-in completes, it finds or creates the
 * saved session for that mission, then either sends a new player to the mission's starting
 * location or restores a returning player's saved place. Both paths end in CompleteInitialization,
 * which saves the game and raises the initialized event. A new session at mission index 0 first
 * waits for the avatar screen to close.
 */
using System.Collections.Generic;
using System.Linq;
using DDebug;
using ralriro.belterio.DTOs;
using ralriro.belterio.db;
using ralriro.belterio.managers;
using UnityEngine;

namespace ralriro.belterio.login
{
    public static class LoginHelper
    {
        public const string AutoSignInKey = "AUTO-SIGN-IN";

        /// <summary>
        /// Maps mission ids to where a new session starts; the key order also gives each mission
        /// its index.
        /// </summary>
        static Dictionary<string, Location> missionIDToStartingLocation = new Dictionary<string, Location>()
        {
            { "Tutorial", Location.OutsideCampus },
            { "M1", Location.Academy },
            { "M2", Location.Academy },
            { "M3", Location.OutsideCampus },
            { "M4", Location.OutsideCampus },
            { "M5", Location.OutsideCampus },
            { "M6", Location.OutsideCampus },
        };

        public static bool CheckPrereqs(string missionID, LoginResponse loginResponse, out string errorMessage)
        {
            // Any null along the response chain makes the comparison fail, so missing data blocks
            // every mission except the Tutorial.
            if (missionID != "Tutorial" && loginResponse?.data?.json?.characterData.Keys.Contains("isJetpackUnlocked") != true)
            {
                errorMessage = "You must complete the tutorial before playing this level.";
                return false;
            }
            errorMessage = "";
            return true;
        }

        public static void OnLoginFinalized(string missionID)
        {
            ServerControl.instance.OnSignInCompleted(() =>
            {
                SaveLoadManager.data.currentGameSessionData = GetOrCreateGameDataForMission(missionID, out bool createdNewGameData);
                if (createdNewGameData)
                    OnFirstLogin(missionID);
                else
                    OnStandardLogin();
            });
        }

        private static GameSessionData GetOrCreateGameDataForMission(string missionID, out bool createdNewGameData)
        {
            GameSessionData gameData = SaveLoadManager.data.gameSessionDatas.Find(x => x.sessionName == missionID);
            // Sessions are matched by name, so each mission id gets at most one saved session
            // created here.
            createdNewGameData = gameData == null;

            if (gameData == null)
            {
                gameData = new GameSessionData() { sessionName = missionID };

                // An id not in the table keeps the new session's default location.
                if (missionIDToStartingLocation.TryGetValue(missionID, out Location startingLocation))
                {
                    gameData.PlayerLocation = startingLocation.ToString();
                }

                // With keys enumerated in the listed order, "M3" gives 3 and "Tutorial" gives 0;
                // an unknown id gives -1.
                int missionIndex = missionIDToStartingLocation.Keys.ToList().IndexOf(missionID);
                gameData.missionData.currentMissionID = gameData.missionIndex = missionIndex;

                SaveLoadManager.data.gameSessionDatas.Add(gameData);
            }

            return gameData;
        }

        private static void OnFirstLogin(string missionID)
        {
            // The stored location string is parsed back into the enum, so it must name a Location
            // value.
            LocationManager.MakeSceneChange((Location)System.Enum.Parse(typeof(Location), SaveLoadManager.data.currentGameSessionData.PlayerLocation), () =>
            {
                LocationManager.onSceneChangeComplete?.Invoke();
                LocationManager.InTransition = false;

                FirstTimeInitialize(missionID);

                // Mission index 0 holds initialization until the avatar screen closes;
                // CompleteInitialization then unsubscribes itself.
                if (SaveLoadManager.data.currentGameSessionData.missionData.currentMissionID == 0)
                {
                    AvatarUI.instance.Open();
                    AvatarUI.instance.OnClose += CompleteInitialization;
                }
                else
                {
                    CompleteInitialization();
                }
            });
        }

        private static void OnStandardLogin()
        {
            Location location = (Location)System.Enum.Parse(typeof(Location), SaveLoadManager.data.currentGameSessionData.PlayerLocation);
            Vector3 playerPosition = SaveLoadManager.data.currentGameSessionData.PlayerPosition;
            Quaternion playerRotation = SaveLoadManager.data.currentGameSessionData.PlayerRotation;

            LocationManager.ChangeLocations(location, playerPosition, playerRotation, CompleteInitialization);
        }

        private static void CompleteInitialization()
        {
            // Removing the handler here also covers the paths that never added it, since removing
            // an absent delegate leaves the event unchanged.
            AvatarUI.instance.OnClose -= CompleteInitialization;
            SaveLoadManager.SaveGame();
            LocationManager.OnInitialized?.Invoke();
        }

        private static void FirstTimeInitialize(string missionID)
        {

        }
    }
}
