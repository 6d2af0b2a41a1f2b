/*
 * Contract for receiving per-key down, hold and release callbacks, each carrying the Unity
 * KeyCode.
 */
using UnityEngine;

namespace LorvaTor
{
    public interface IKeyboardInputEvents
    {
        // Keyboard input events
        void OnKeyboard_KeyDown(KeyCode i_KeyCode);
        void OnKeyboard_KeyHold(KeyCode i_KeyCode);
        void OnKeyboard_KeyUp(KeyCode i_KeyCode);
    }
}
