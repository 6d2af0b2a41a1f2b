using LorvaTor;
using System.Collections.Generic;

using UnityEngine;
using Sirenix.OdinInspector;
using Sirenix.Utilities;

/// <summary>
/// Scriptable Object to manage levels in the entire game.
/// </summary>
[CreateAssetMenu(menuName = "LocalManagers/LevelManagerLocal")]
[GlobalConfig("Resources/LocalManagers", UseAsset = true)]
[HideReferenceObjectPicker]
[HideMonoScript]
public class LevelManagerLocal : GlobalConfig<LevelManagerLocal>
{
    /// <summary>
    /// Shown first and read-only in the inspector.
    /// </summary>
    [PropertyOrder(-10)]
    [ReadOnly]
    public float Score;


    [Header("Levels")]
    public List<Level> Levels = new List<Level>();
}
