/*
 * Builds static lookup data for the pathfinder. The location connection graph and the
 * location-to-sub-location map are read from attributes on the Location and SubLocation enums.
 * Per-scene lists of interactables, areas, NPCs, teleporters and entry doors are gathered from the
 * active scene. Initialize builds the maps once and subscribes to the location manager, so isReady
 * drops when a scene change starts and the lists are rebuilt when it completes. It also gives
 * friendly display names for locations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using ralriro.belterio.interactions;
using ralriro.belterio.interactions.location;
using ralriro.belterio.characters.npc.types;
using ralriro.belterio.db;
using ralriro.belterio.managers;

public static class LocationsHelper
{
    public static Dictionary<Location, List<Location>> connectionsDict;
    public static Dictionary<Location, List<SubLocation>> subLocsDict;

    public static List<InteractibleObject> interactables;
    public static List<InteractibleArea> areas;
    public static List<InteractibleNpc> npcs;
    public static List<Teleporter> teleporters;
    public static List<EntryDoor> doors;

    /// <summary>
    /// False before the first scene change completes, and again from the start of each scene change
    /// until InitScene has refilled the lists.
    /// </summary>
    public static bool isReady { get; private set; }

    public static void Initialize()
    {
        InitFromReflectionData();
        LocationManager.onSceneChangeStart += _ => isReady = false;
        LocationManager.onSceneChangeComplete += InitScene;
    }

    private static void InitFromReflectionData()
    {
        void InitializeLocationsDict()
        {
            List<Location> enumList = Enum.GetValues(typeof(Location)).Cast<Location>().ToList();
            System.Reflection.MemberInfo[] members = typeof(Location).GetMembers(
                System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public
            );

            // Initialize dicts.
            connectionsDict = enumList.ToDictionary(key => key, value => new List<Location>());
            subLocsDict = enumList.ToDictionary(key => key, value => new List<SubLocation>());

            // Pairs members[i] with enumList[i] by index, so both arrays must list the enum
            // entries in the same order.
            for (int i = 0; i < members.Length; i++)
            {
                var attr = members[i].GetCustomAttribute<EnteredFromAttribute>();
                if (attr != null)
                {
                    // Each EnteredFrom link is added in both directions. Example: X entered from Y
                    // puts Y in X's list and X in Y's, making the graph undirected.
                    connectionsDict[enumList[i]].Add(attr.location);
                    connectionsDict[attr.location].Add(enumList[i]);
                }
            }
        }

        void InitializeSubLocationsDict()
        {
            List<SubLocation> enumList = Enum.GetValues(typeof(SubLocation)).Cast<SubLocation>().ToList();
            System.Reflection.MemberInfo[] members = typeof(SubLocation).GetMembers(
                System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public
            );

            for (int i = 0; i < members.Length; i++)
            {
                var attr = members[i].GetCustomAttribute<PartOfLocationAttribute>();
                if (attr != null)
                {
                    subLocsDict[attr.location].Add(enumList[i]);
                }
            }

            foreach (Location loc in subLocsDict.Keys)
            {
                // Locations without any sub-location get None, so every list has at least one
                // entry.
                if (subLocsDict[loc].Count == 0)
                {
                    subLocsDict[loc].Add(SubLocation.None);
                }
            }
        }

        InitializeLocationsDict();
        InitializeSubLocationsDict();
    }

    private static void InitScene()
    {
        // Only the active scene's roots are scanned; objects in any other loaded scene are not
        // collected.
        GameObject[] rootObjects = SceneManager.GetActiveScene().GetRootGameObjects();

        // Passing true includes inactive children, so hidden objects are still found and the
        // pathfinder can activate them.
        List<T> CollectComponents<T>(GameObject[] roots) where T : MonoBehaviour
            => roots.SelectMany(x => x.GetComponentsInChildren<T>(true)).ToList();

        interactables = CollectComponents<InteractibleObject>(rootObjects);
        areas = CollectComponents<InteractibleArea>(rootObjects);
        npcs = CollectComponents<InteractibleNpc>(rootObjects);
        teleporters = CollectComponents<Teleporter>(rootObjects);
        doors = CollectComponents<EntryDoor>(rootObjects);

        isReady = true;
    }
    
    /// <summary>Gets the friendly name of the enum entry.</summary>
    public static string GetDisplayName(this Location loc)
    {
        // Entries without a mapping fall back to the enum's own name.
        return loc switch
        {
            Location.OutsideCampus => "Academy Campus",
            Location.AmusementPark => "Amusement Park",
            Location.AcademyPlayroom => "Playroom",
            Location.ShopClothes => "Clothes Shop",
            Location.ShopFurniture => "Furniture Shop",
            Location.ShopPets => "Pet Shop",
            Location.AnimalShelter => "Red Planet Animal Shelter",
            Location.SpaceStationFarm => "Milky Way Farm",
            Location.Astoquarium => "Astroquarium",
            Location.Lab => "Laboratory",
            Location.Stadium => "Gym",
            _ => loc.ToString()
        };
    }
}
