// Stand-in for Gamekit3D.DataSettings: the persistence settings IDataPersister (src/Gamekit3D/IDataPersister.cs) passes around; no members are used.
namespace Gamekit3D
{
    public class DataSettings
    {
        public enum PersistenceType { }
    }
}
