/*
 * Finds the world position the player should head for to reach a target. That is the target itself
 * when it is in the player's current sub-location; otherwise it is the teleporter or entry door
 * that leads one step closer. The location graph, the teleporter links and the scene object lists
 * all come from LocationsHelper, which must be filled for the current scene first. Routing between
 * buildings picks an entry door out of the current location, then resolves that door through the
 * same internal search. The visited sets and the teleporter list are static and are cleared at the
 * start of each search.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using ralriro.belterio.db;
using ralriro.belterio.interactions;
using ralriro.belterio.interactions.location;
using ralriro.belterio.characters.npc.types;
using ralriro.belterio.player;

public static class LocationPathFinder
{
    static Location curLocation => ralriro.belterio.managers.LocationManager.currentLocation;
    /// <summary>
    /// Refreshed from the player's position on each internal search; outside callers can only read
    /// it.
    /// </summary>
    public static SubLocation curSubLocation { get; private set; }

    static HashSet<Location> visitedLocations = new HashSet<Location>();
    static HashSet<SubLocation> visitedSubLocations = new HashSet<SubLocation>();
    static List<Teleporter> closestTeleporters = new List<Teleporter>();

    public static Vector3 FindTargetPosition(ILocationContainer target)
    {
        // Same building means an internal search; otherwise the route goes through an entry door
        // first.
        if (curLocation == target.location)
            return FindInternalPositionToTarget(target);
        return FindExternalPositionToTarget(target);
    }

    static Vector3 FindInternalPositionToTarget(ILocationContainer target)
    {
        curSubLocation = GetCurrentSubLocation();
        if (target.subLocation == curSubLocation)
        {
            /* Target Object */
            if (target is ObjectID objID)
            {
                InteractibleObject io = LocationsHelper.interactables.Find(x => x.id == objID);
                if (io != null)
                {
                    // The target is activated before its trail position is returned, so a hidden
                    // object becomes visible once it is routed to.
                    io.gameObject.SetActive(true);
                    return io.trailTargetPos;
                }
            }

            /* Target NPC */
            if (target is NPCID npcID)
            {
                InteractibleNpc npc = LocationsHelper.npcs.Find(x => x.id == npcID);
                if (npc != null)
                {
                    npc.gameObject.SetActive(true);
                    return npc.trailTargetPos;
                }
            }

            /* Target Area */
            if (target is AreaID areaID)
            {
                InteractibleArea area = LocationsHelper.areas.Find(x => x.areaID == areaID);
                if (area != null)
                {
                    if (area.objects.Count == 0)
                        throw new UnityException("Area exists but contains no objects.");
                    area.gameObject.SetActive(true);
                    return area.TrailPosition;
                }
            }

            /* Target CompanionSpawnZone */
            if (target is CustomDoorID cusDoorID)
            {
                if (cusDoorID.door.customTrailPos) return cusDoorID.door.customTrailPos.position;
                // Without a custom trail transform, the point is 2.5 units back from the spawn
                // position along the door's facing. Example: zero spawn angles and spawn (0,0,10)
                // give (0,0,7.5).
                return cusDoorID.door.spawnPos - Quaternion.Euler(cusDoorID.door.spawnAngles) * Vector3.forward * 2.5f;
            }
            // Reached when the ID matches none of the four types, or when its object is absent
            // from the scene lists.
            throw new UnityException("Target ID has the location we're at but it was not found on any existing objects.");
        }

        /* Go to Teleporter */
        SubLocation nextLocation = FindNextSubLocation(curSubLocation, target.subLocation);
        // Only the first hop is needed: the teleporter from the current sub-location to the next
        // one.
        Teleporter teleport = LocationsHelper.teleporters.Find(x => x.fromLocation == curSubLocation && x.targetLocation == nextLocation);

        if (teleport == null)
        {
            throw new UnityException($"No path found from {curLocation} to {target.location} -- via {nextLocation}.");
        }

        return teleport.transform.position;
    }

    static Vector3 FindExternalPositionToTarget(ILocationContainer target)
    {
        Location nextLocation = FindNextLocation(curLocation, target.location);
        EntryDoor door = LocationsHelper.doors.Find(x => x.buildingFrom == curLocation && x.buildingTarget == nextLocation);

        if (door == null)
        {
            throw new UnityException($"No path found from {curLocation} to {target.location} -- via {nextLocation}.");
        }

        // Wrapping the door as a CustomDoorID lets the internal search return the door's trail
        // point.
        return FindInternalPositionToTarget(new CustomDoorID(door));
    }

    static Location FindNextLocation(Location from, Location to)
    {
        visitedLocations.Clear();
        // The search starts at the destination and walks backward depth-first. It returns the
        // first location found that is directly connected to 'from', which is the next hop.
        // Example: chain A–B–C with from A and to C: C's links hold only B, so the search recurses
        // into B, whose links contain A, and B is returned.
        Location? result = FindNextLocationRecursive(to);

        if (result == null) {
            throw new UnityException($"No path found from {from} to {to}.");
        }
        return result.Value;

        Location? FindNextLocationRecursive(Location scanLocation)
        {
            // Connections are stored both ways, so without this check the recursion would bounce
            // between neighbours forever.
            if (visitedLocations.Contains(scanLocation)) return null;
            visitedLocations.Add(scanLocation);
            if (LocationsHelper.connectionsDict[scanLocation].Contains(from))
            {
                return scanLocation;
            }

            foreach (Location connectedLocation in LocationsHelper.connectionsDict[scanLocation])
            {
                Location? found = FindNextLocationRecursive(connectedLocation);
                if (found != null) return found;
            }
            return null;
        }
    }

    static SubLocation FindNextSubLocation(SubLocation from, SubLocation to)
    {
        visitedSubLocations.Clear();

        // A direct teleporter makes the target itself the next hop. The Teleporter returned by
        // Find is tested through Unity's object-to-bool conversion.
        if (LocationsHelper.teleporters.Find(x => x.fromLocation == from && x.targetLocation == to)) {
            return to;
        }

        SubLocation? result = FindNextSubLocationRecursive(from);

        if (result == null) {
            throw new UnityException($"No sub-path found from {from} to {to}.");
        }
        return result.Value;

        SubLocation? FindNextSubLocationRecursive(SubLocation scanLocation)
        {
            if (visitedSubLocations.Contains(scanLocation)) return null;
            visitedSubLocations.Add(scanLocation);
            var query = LocationsHelper.teleporters.Where(x => x.fromLocation == scanLocation);
            foreach (Teleporter teleport in query)
            {
                // Each level returns the target of the teleporter it followed, so the value
                // reaching the top is the first hop out of 'from'. Example: A->B->C with to C:
                // scanning B finds B->C and returns B, then A's loop returns B from A->B.
                if (teleport.targetLocation == to) 
                    return scanLocation;

                SubLocation? found = FindNextSubLocationRecursive(teleport.targetLocation);
                if (found != null)
                    return teleport.targetLocation;
            }
            return null;
        }
    }

    /// <summary>
    /// Gets the nearest sub-location of the current location, by getting the teleporter closest to the player.
    /// </summary>
    public static SubLocation GetCurrentSubLocation()
    {
        // With no teleporters the scene has no sub-locations to tell apart.
        if (LocationsHelper.teleporters.Count == 0) return SubLocation.None;

        closestTeleporters.Clear();
        Vector3 playerPos = PlayerController.instance.transform.position;

        float nearestHeightDiff = float.MaxValue;

        foreach (Teleporter teleport in LocationsHelper.teleporters)
        {
            // The first pass finds the smallest vertical gap between the player and any
            // teleporter.
            nearestHeightDiff = Mathf.Min(nearestHeightDiff, Mathf.Abs(playerPos.y - teleport.transform.position.y));
        }

        foreach (Teleporter teleport in LocationsHelper.teleporters) {
            // Keeps only teleporters within 2 units of that smallest gap, so a nearer teleporter
            // on another floor cannot win. Example: gaps 0.5, 1.8 and 4 give a limit of 2.5, which
            // keeps the first two.
            if (Mathf.Abs(playerPos.y - teleport.transform.position.y) <= nearestHeightDiff + 2f) {
                closestTeleporters.Add(teleport);
            }
        }

        float dist = float.MaxValue;
        Teleporter result = null;
        foreach (Teleporter teleport in closestTeleporters)
        {
            // Squared distance orders the candidates the same way as true distance, without a
            // square root.
            float curDist = Vector3.SqrMagnitude(playerPos - teleport.transform.position);
            if (curDist < dist)
            {
                result = teleport;
                dist = curDist;
            }
        }

        // The nearest teleporter's fromLocation is taken as the sub-location the player stands in.
        return result.fromLocation;
    }
}
