/*
 * Contract for objects whose state is saved to and restored from Data, tagged by DataSettings.
 */
using Gamekit3D;

namespace Gamekit3D
{
    public interface IDataPersister
    {
        DataSettings GetDataSettings();

        void SetDataSettings(string dataTag, DataSettings.PersistenceType persistenceType);

        Data SaveData();

        void LoadData(Data data);
    }
}
