using System.Collections.Generic;
using Sirenix.OdinInspector;

namespace LorvaTor
{
    /// <summary>
    /// Scene component that holds the menu screens and the message box, and registers itself as
    /// MenuManager.MenuScreensRefs.
    /// </summary>
    public class MenuScreensRefs : LifeCycleAttacher, IInitializationEvents
    {
        [ReadOnly, NotNull]
        public MessageBox MessageBox;

        /// <summary>
        /// Every screen under this object, inactive ones included; filled by SetRefs.
        /// </summary>
        [ReadOnly]
        public List<MenuScreenBase> MenuScreens = new List<MenuScreenBase>();

        protected override int GetExecutionOrder() => Constants.ExecutionOrder_Refs;

        [Button]
        public void SetRefs()
        {
            MenuScreens.Clear();
            MenuScreens.AddRange(GetComponentsInChildren<MenuScreenBase>(true));
            MessageBox = MenuScreens.Find(screen => screen is MessageBox) as MessageBox;
        }

        /// <summary>
        /// The screen whose GameObject is named i_ScreenName, or null.
        /// </summary>
        public MenuScreenBase GetMenuScreen(string i_ScreenName)
        {
            return MenuScreens.Find(screen => screen != null && screen.name == i_ScreenName);
        }

        public virtual void OnInit_AppLaunch()
        {
        }

        public virtual void OnInit_Init()
        {
            MenuManager.MenuScreensRefs = this;
        }
    }
}
