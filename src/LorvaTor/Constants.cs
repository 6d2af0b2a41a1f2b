/*
 * Central script execution-order values plus an Android manifest path. In Unity lower numbers run
 * earlier, so the lifecycle types at -8000 and -7000 run first, then the pool manager at -4000,
 * then the managers chained as offsets from GameManager.
 */
using UnityEngine;

namespace LorvaTor
{
    public class Constants
    {
		public const int ExecutionOrder_PoolManager					= -4000;
		public const int ExecutionOrder_StorageManager				= -3000;
        /// <summary>
        /// Shares -3000 with StorageManager, so these values leave their relative order undecided.
        /// </summary>
        public const int ExecutionOrder_InputManager				= -3000;
		public const int ExecutionOrder_InputBehaviour				= ExecutionOrder_InputManager+1;
		public const int ExecutionOrder_GameManager					= -2800;
        /// <summary>
        /// Worked chain: GameManager -2800, LevelManager -2600, SocialManager -2400, MenuManager
        /// -2100, MenuScreen -2099, MessageBox -2098, HUDManager -2000.
        /// </summary>
        public const int ExecutionOrder_LevelManager                = ExecutionOrder_GameManager+200;
        public const int ExecutionOrder_SocialManager				= ExecutionOrder_LevelManager+200;
		public const int ExecutionOrder_MenuManager					= ExecutionOrder_SocialManager+300;//executes after social manager but also before the menu screen
		public const int ExecutionOrder_MenuScreen					= ExecutionOrder_MenuManager+1;//executes after the menu manager because it needs the game data to be set already
		public const int ExecutionOrder_MessageBox					= ExecutionOrder_MenuScreen+1;//executes after the menu screen
		public const int ExecutionOrder_HUDManager					= ExecutionOrder_MessageBox+98;
        /// <summary>
        /// Continuing: RemoteSettings -1900, Ads -1800, Analytics -1700, iAP -1600, Sound -1400,
        /// Notifications -500.
        /// </summary>
        public const int ExecutionOrder_RemoteSettingsManager       = ExecutionOrder_HUDManager+100;
        public const int ExecutionOrder_AdsMediationManager         = ExecutionOrder_RemoteSettingsManager+100;
        public const int ExecutionOrder_AnalyticsManager            = ExecutionOrder_AdsMediationManager+100;
        public const int ExecutionOrder_iAPManager                  = ExecutionOrder_AnalyticsManager+100;
		public const int ExecutionOrder_SoundManager				= ExecutionOrder_iAPManager+200;
		public const int ExecutionOrder_NotificationsManager		= ExecutionOrder_SoundManager+900;

		public const int ExecutionOrder_LifeCycleManager			= -8000;
        public const int ExecutionOrder_LifeCycleAttacher			= -7000;

		/// <summary>
		/// C# constants may refer to one declared later, giving -400 here.
		/// </summary>
		public const int ExecutionOrder_Refs						= ExecutionOrder_NotImportant-150;
		public const int ExecutionOrder_NotImportant				=-250;

        public const int ExecutionOrder_CameraManager               = -10;
        public const int ExecutionOrder_GameSceneManager        = -1;

		public const string k_AndroidManifestPath = "Assets/Plugins/Android/AndroidManifest.xml";
    }
}
