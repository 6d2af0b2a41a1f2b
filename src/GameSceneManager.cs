using LorvaTor;

using UnityEngine;

/// <summary>
/// Overriding GameSceneManagerBase functions
/// Executes first in Game scene
/// </summary>
[ExecutionOrder(-1)]
public class GameSceneManager : GameSceneManagerBase
{
    
}
