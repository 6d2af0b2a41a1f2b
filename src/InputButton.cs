/*
 * Sends an ExtendedButton's press and release to InputManager, with this object as the source; a
 * press first closes the welcome screen if it is open.
 */
using LorvaTor;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InputButton : LifeCycleAttacher, IInitializationEvents
{
    public ExtendedButton Input;
    public virtual void OnInit_Init()
    {
        // Assigning replaces any handler the button already had, rather than adding to it.
        Input.onDown = OnInputDown;
        Input.onUp = OnInputUp;
    }

    public virtual void OnInit_AppLaunch()
    {
    }

    void OnInputDown()
    {
        if (MenuManager.WelcomeScreenIsOpen)
        {
            MenuManager.CloseMenuScreen("Screen_Welcome");
        }

        
        InputManager.OnMouse_Down(gameObject);
    }

    void OnInputUp()
    {
        InputManager.OnMouse_Up(gameObject);
    }
}
