/*
 * Single callback receiving the StorageData whose value changed.
 */
namespace LorvaTor
{
    public interface IStorageEvents
    {
        void OnStorage_DataValueChanged(StorageData i_StorageData);
    }
}
