using System;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using UnityEngine;

/// <summary>
/// The game's saved data: StorageDataBase plus the tutorial and diamond-screen flags.
/// </summary>
[Serializable]
public class StorageData : StorageDataBase
{
    private bool m_NeverShowDiamondScreen = false;

    /// <summary>
    /// Set once the camera tutorials are done; no tutorial shows after that. It is the tutorial's
    /// one finished flag, IsTutorialFinished, that the gift also asks for.
    /// </summary>
    [ShowInInspector, BoxGroup("Game Loop")]
    public bool HasSeenTutorial { get { return IsTutorialFinished; } set { IsTutorialFinished = value; } }

    /// <summary>
    /// The player's choice to finish holes without the diamond screen, even with diamonds left.
    /// </summary>
    [SerializeField, OdinSerialize, ShowInInspector, BoxGroup("Game Loop")]
    public bool NeverShowDiamondScreen { get { return m_NeverShowDiamondScreen; } set { SetValue(ref m_NeverShowDiamondScreen, value); } }
}
