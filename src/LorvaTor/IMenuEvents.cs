/*
 * Callbacks bracketing menu screen transitions, with a start and an end notification for both
 * opening and closing.
 */
namespace LorvaTor
{
    public interface IMenuEvents
    {
        void OnMenu_ScreenOpenStart(MenuScreenBase i_MenuScreen);
        void OnMenu_ScreenOpenEnd(MenuScreenBase i_MenuScreen);

        void OnMenu_ScreenCloseStart(MenuScreenBase i_MenuScreen);
        void OnMenu_ScreenCloseEnd(MenuScreenBase i_MenuScreen);
    }
}
