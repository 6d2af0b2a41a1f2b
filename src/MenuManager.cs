using LorvaTor;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Overriding MenuManagerBase functions
/// </summary>
public class MenuManager : MenuManagerBase
{
    /// <summary>
    /// Only a flag; nothing in this class sets or reads it.
    /// </summary>
    public bool WelcomeScreenIsOpen;
}
