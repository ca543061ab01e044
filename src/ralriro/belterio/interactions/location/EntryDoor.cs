/*
 * Door interactible that moves the player between two locations. Enabled doors register themselves
 * in a static list. At Start, each door records the other registered doors that share its
 * from/target pair. When targeted, it tints those doors along with itself, so a multi-part
 * entrance highlights as one.
 */
using System.Collections.Generic;
using System.Linq;
using ralriro.belterio.db;
using ralriro.belterio.managers;
using UnityEngine;

namespace ralriro.belterio.interactions.location
{
    public class EntryDoor : InteractibleObject
    {
        /// <summary>
        /// Holds only enabled doors, kept up to date by OnEnable and OnDisable.
        /// </summary>
        public static List<EntryDoor> entryDoors = new List<EntryDoor>();

        public Location buildingFrom;
        public Location buildingTarget;

        [Space] public SubLocation subLocationFrom;
        
        [Header("Spawn Settings")]
        public Vector3 spawnPos;
        public Vector3 spawnAngles = Vector3.zero;

        private List<EntryDoor> adjacentDoors = new List<EntryDoor>();

        protected override void Start()
        {
            base.Start();
            // Snapshot taken once: doors enabled after this Start are not included, and entries
            // stay in the list even if those doors are later disabled.
            adjacentDoors = entryDoors
                .Where(x => x != this && x.buildingFrom == buildingFrom && x.buildingTarget == buildingTarget)
                .ToList();
        }

        public override string InteractMessage => "To " + LocationsHelper.GetDisplayName(buildingTarget);

        public override bool CanInteract => base.CanInteract && !LocationManager.InTransition;

        public override void OnTarget()
        {
            base.OnTarget();
            foreach (var door in adjacentDoors)
            {
                if (door.mat != null)
                    door.mat.color = Color.green;
            }
        }

        public override void OnUntarget()
        {
            base.OnUntarget();
            foreach (var door in adjacentDoors)
            {
                // Adjacent doors return to white rather than to their own stored default colour.
                if (door.mat != null)
                    door.mat.color = Color.white;
            }
        }

        public override void Interact()
        {
            SoundManager.instance.PlaySound(SoundType.Door);
            // Replaces the base Interact entirely, so no item signal or inspector event fires, and
            // the sub-location passed is always None.
            LocationManager.ChangeLocations(buildingFrom, buildingTarget, SubLocation.None);
        }

        private void OnEnable()
        {
            entryDoors.Add(this);
        }

        private void OnDisable()
        {
            entryDoors.Remove(this);
        }
    }
}
