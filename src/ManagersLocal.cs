using LorvaTor;

using UnityEngine;

/// <summary>
/// Shared References for all classes, unless specified
/// </summary>
[System.Serializable]
public class ManagersLocal
{
  
}
