using ralriro.belterio.db;

/// <summary>
/// A trail target meaning "go to this Location".
/// </summary>
public class CustomLocationTarget : ILocationContainer
{
    public CustomLocationTarget(Location location) => this.location = location;

    public Location location { get; }
    public SubLocation subLocation => SubLocation.None;
}
