/*
 * Every game location, each tagged with EnteredFrom naming the location it is reached from.
 * Together the tags form a two-level tree rooted at OutsideCampus: campus buildings and outside
 * places hang off it, rooms off Academy, and shops off Mall. The attributes name members of this
 * same enum, so the whole tree is kept in metadata.
 */
using System.Security.Cryptography;
using UnityEngine;

namespace ralriro.belterio.db
{
    /// <summary>
    /// Enum that contains all Locations.
    /// </summary>
    public enum Location
    {
        /// <summary>
        /// OutsideCampus has no EnteredFrom and is the zero value; values follow declaration order,
        /// so inserting a member renumbers all later ones.
        /// </summary>
        OutsideCampus,
        [EnteredFrom(Location.OutsideCampus)] Academy,
        [EnteredFrom(Location.OutsideCampus)] AmusementPark,
        [EnteredFrom(Location.OutsideCampus)] Dormitory,
        [EnteredFrom(Location.OutsideCampus)] Lab,
        [EnteredFrom(Location.OutsideCampus)] Stadium,
        [EnteredFrom(Location.OutsideCampus)] Mall,

        //  INSIDE ACADEMY.
        [EnteredFrom(Location.Academy)] AcademyPlayroom,
        [EnteredFrom(Location.Academy)] Classroom,
        [EnteredFrom(Location.Academy)] Auditorium,
        [EnteredFrom(Location.Academy)] Library,

        //  INSIDE MALL.
        [EnteredFrom(Location.Mall)] ShopClothes,
        [EnteredFrom(Location.Mall)] ShopFurniture,
        [EnteredFrom(Location.Mall)] ShopPets,

        //  NON-EDIBLE SUB LOCATIONS
        [EnteredFrom(Location.OutsideCampus)] AnimalShelter,
        [EnteredFrom(Location.OutsideCampus)] SpaceStationFarm,
        [EnteredFrom(Location.OutsideCampus)] Astoquarium
    }
}
