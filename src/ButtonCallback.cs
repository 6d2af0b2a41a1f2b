/*
 * Wraps a UnityAction so it can be attached to a Button or run directly; both static helpers
 * quietly do nothing when the button, the wrapper or its action is null.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[System.Serializable]
public class ButtonCallback
{
    public UnityAction UnityActionCallback;

    public ButtonCallback(UnityAction i_Callback)
    {
        UnityActionCallback = i_Callback;
    }

    /// <summary>
    /// Add callback to unity action
    /// </summary>
    /// <param name="i_Button"></param>
    /// <param name="i_ButtonCallback"></param>
    public static void AddCallback(Button i_Button, ButtonCallback i_ButtonCallback)
    {
        if (i_Button != null && i_ButtonCallback != null && i_ButtonCallback.UnityActionCallback != null)
        {
            // Each call adds another listener, so adding the same wrapper twice runs its action
            // twice per click.
            i_Button.onClick.AddListener(i_ButtonCallback.UnityActionCallback);
        }
    }

    /// <summary>
    /// Invoke callback.
    /// </summary>
    /// <param name="i_ButtonCallback"></param>
    public static void Invoke(ButtonCallback i_ButtonCallback)
    {
        if (i_ButtonCallback != null && i_ButtonCallback.UnityActionCallback != null)
        {
            i_ButtonCallback.UnityActionCallback.Invoke();
        }
    }
}
