// Stand-in for Gamekit3D.Data: the saved-state object IDataPersister (src/Gamekit3D/IDataPersister.cs) passes around; no members are used.
namespace Gamekit3D
{
    public class Data { }
}
