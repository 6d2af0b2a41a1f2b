using LorvaTor;

/// <summary>
/// Overriding StorageManagerBase functions
/// </summary>
public class StorageManager : StorageManagerBase
{
}
