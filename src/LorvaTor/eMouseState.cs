/*
 * Mouse button state, with Up as the default zero value.
 */
namespace LorvaTor
{
    public enum eMouseState
    {
        Up = 0,
        Down = 1
    }
}
