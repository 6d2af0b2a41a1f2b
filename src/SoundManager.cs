using LorvaTor;
using UnityEngine;

/// <summary>
/// Overriding SoundManagerBase functions
/// </summary>
public class SoundManager : SoundManagerBase
{
    /// <summary>
    /// Each clip must be assigned in the inspector.
    /// </summary>
    [NotNull]public AudioClip DiamondPickUp;
    [NotNull]public AudioClip BallPot;
}
