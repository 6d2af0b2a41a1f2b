using LorvaTor;

using UnityEngine;

/// <summary>
/// Overriding GameSceneManagerBase functions
/// Executes first in Game scene
/// </summary>
[ExecutionOrder(Constants.ExecutionOrder_GameSceneManager)]
public class GameSceneManager : GameSceneManagerBase
{
    
}
