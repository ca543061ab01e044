/*
 * Sublocations, each tagged with PartOfLocation naming the Location it belongs to, such as the
 * Academy floors, or Spaceport under OutsideCampus.
 */
using System.Security.Cryptography;
using UnityEngine;

namespace ralriro.belterio.db
{
    /// <summary>
    /// Enum that contains all SubLocations.
    /// </summary>
    public enum SubLocation
    {
        /// <summary>
        /// None comes first, so it is the zero default and has no parent Location.
        /// </summary>
        None,
        [PartOfLocation(Location.Academy)] AcademyGroundFloor,
        [PartOfLocation(Location.Academy)] AcademyFirstFloor,
        [PartOfLocation(Location.Academy)] AcademySecondFloor,
        [PartOfLocation(Location.Academy)] AcademyAuditoriumFloor,
        [PartOfLocation(Location.Academy)] AcademyCantinaFloor,
        [PartOfLocation(Location.Academy)] AcademyLibraryFloor,
        [PartOfLocation(Location.OutsideCampus)] Spaceport,
        /// <summary>
        /// These two name Location.Astoquarium, which is itself entered from OutsideCampus.
        /// </summary>
        [PartOfLocation(Location.Astoquarium)] AstroquariumFirstFloor,
        [PartOfLocation(Location.Astoquarium)] AstroquariumAquarium
    }
}
