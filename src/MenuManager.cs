using LorvaTor;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Overriding MenuManagerBase functions
/// </summary>
public class MenuManager : MenuManagerBase
{
    /// <summary>
    /// True while the welcome screen shows; InputButton closes it on the first press.
    /// </summary>
    public bool WelcomeScreenIsOpen;

    private const string k_WelcomeScreenName = "Screen_Welcome";

    public override void OnMenu_ScreenOpenStart(MenuScreenBase i_MenuScreen)
    {
        base.OnMenu_ScreenOpenStart(i_MenuScreen);
        if (i_MenuScreen.name == k_WelcomeScreenName) WelcomeScreenIsOpen = true;
    }

    public override void OnMenu_ScreenCloseStart(MenuScreenBase i_MenuScreen)
    {
        base.OnMenu_ScreenCloseStart(i_MenuScreen);
        if (i_MenuScreen.name == k_WelcomeScreenName) WelcomeScreenIsOpen = false;
    }
}
