/// <summary>
/// Keys of the pool dictionaries. Global, as UnitySerializedDictionary names it without a using of
/// the framework; None is 0, the value an unset key reads as.
/// </summary>
public enum ePoolType
{
    None
}
