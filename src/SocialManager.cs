using LorvaTor;

using UnityEngine;

/// <summary>
/// Overriding SocialManagerBase functions
/// </summary>
public class SocialManager : SocialManagerBase
{
}
