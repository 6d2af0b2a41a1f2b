using LorvaTor;
using UnityEngine;

/// <summary>
/// Overriding GameRemoteSettingsBase functions
/// </summary>
public class GameRemoteSettings : GameRemoteSettingsBase
{

}
