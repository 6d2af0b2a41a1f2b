using Sirenix.OdinInspector;
using UnityEngine;

namespace LorvaTor
{
    /// <summary>
    /// Opens and closes the menu screens by name and forwards the screens' open and close events
    /// to LifeCycleManager. The screens come from the MenuScreensRefs that registers itself here.
    /// </summary>
    public class MenuManagerBase : LifeCycleAttacher, IMenuEvents
    {
        [ReadOnly]
        public MenuScreensRefs MenuScreensRefs;

        protected override int GetExecutionOrder() => Constants.ExecutionOrder_MenuManager;

        #region Screens
        /// <summary>
        /// Opens the screen whose GameObject is named i_ScreenName; an unknown name only logs an
        /// error.
        /// </summary>
        public void OpenMenuScreen(string i_ScreenName)
        {
            getMenuScreen(i_ScreenName)?.Open();
        }

        public void CloseMenuScreen(string i_ScreenName)
        {
            getMenuScreen(i_ScreenName)?.Close();
        }

        private MenuScreenBase getMenuScreen(string i_ScreenName)
        {
            MenuScreenBase l_Screen = MenuScreensRefs != null ? MenuScreensRefs.GetMenuScreen(i_ScreenName) : null;
            if (l_Screen == null)
            {
                Debug.LogErrorFormat("{0}: no menu screen named {1}", name, i_ScreenName);
            }

            return l_Screen;
        }
        #endregion

        #region IMenuEvents
        public virtual void OnMenu_ScreenOpenStart(MenuScreenBase i_MenuScreen)
        {
            LifeCycleManager.Instance.OnMenu_ScreenOpenStart(i_MenuScreen);
        }

        public virtual void OnMenu_ScreenOpenEnd(MenuScreenBase i_MenuScreen)
        {
            LifeCycleManager.Instance.OnMenu_ScreenOpenEnd(i_MenuScreen);
        }

        public virtual void OnMenu_ScreenCloseStart(MenuScreenBase i_MenuScreen)
        {
            LifeCycleManager.Instance.OnMenu_ScreenCloseStart(i_MenuScreen);
        }

        public virtual void OnMenu_ScreenCloseEnd(MenuScreenBase i_MenuScreen)
        {
            LifeCycleManager.Instance.OnMenu_ScreenCloseEnd(i_MenuScreen);
        }
        #endregion
    }
}
