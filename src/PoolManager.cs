using LorvaTor;

using UnityEngine;

/// <summary>
/// Overriding PoolManagerBase functions  
/// </summary>
public class PoolManager : PoolManagerBase
{
  
}
