/*
 * Serializable group of global manager references, one field per area such as scenes, input,
 * menus, storage, ads and analytics. Managers holds it as Global, and being Serializable lets
 * Unity show and assign its fields inside that component's inspector.
 */
using System;

namespace LorvaTor
{
    [Serializable]
    public class ManagersGlobal
    {
        [NotNull]public GameSceneManager Scene;
        [NotNull]public InputManager Input;

        [NotNull]public GameManager Game;
        [NotNull]public LevelManager Level;
        
        [NotNull]public MenuManager Menu;
        [NotNull]public HUDManager HUD;
        
        [NotNull]public SoundManager Sound;
        [NotNull]public StorageManager Storage;
        
        [NotNull]public PoolManager Pool;
        
        [NotNull]public AdsMediationManager Ads;
        
        [NotNull]public SocialManager Social;

        [NotNull]public iAPManager InAppPurchase;
        
        [NotNull]public NotificationsManager Notifications;

        [NotNull]public AnalyticsManager Analytics;

        [NotNull]public RemoteSettingsManager RemoteSettings;

    }
}
