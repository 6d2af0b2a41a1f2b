/*
 * Callbacks for mouse interaction with a GameObject, covering down, hold, up, click, double click,
 * press and drag, where only drag also receives a Vector2 delta.
 */
using UnityEngine;

namespace LorvaTor
{
    public interface IMouseInputEvents
    {
        // Mouse Input events
        void OnMouse_Down(GameObject i_ObjectClicked);
        void OnMouse_Hold(GameObject i_ObjectClicked);
        void OnMouse_Up(GameObject i_ObjectClicked);
        void OnMouse_Click(GameObject i_ObjectClicked);
        void OnMouse_DoubleClick(GameObject i_ObjectClicked);
        void OnMouse_Press(GameObject i_ObjectClicked);
        void OnMouse_Drag(GameObject i_ObjectClicked, Vector2 i_DeltaVector);
    }
}
