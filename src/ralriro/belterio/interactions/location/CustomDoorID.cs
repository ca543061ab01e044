using ralriro.belterio.db;

namespace ralriro.belterio.interactions.location
{
    /// <summary>
    /// A trail target standing for a door, on the side the door is entered from.
    /// </summary>
    public class CustomDoorID : ILocationContainer
    {
        public CustomDoorID(EntryDoor door) => this.door = door;

        public EntryDoor door { get; }
        public Location location => door.buildingFrom;
        public SubLocation subLocation => door.subLocationFrom;
    }
}
