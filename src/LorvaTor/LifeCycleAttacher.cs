/*
 * Base component through which objects join the lifecycle event system and reach the global
 * managers. Each time Unity enables it, it offers itself to fifteen LifeCycleManager listener
 * lists, cast to each list's interface and tagged with its GetExecutionOrder value; when disabled,
 * it takes itself out of the same lists. The manager properties are shortcuts into
 * Managers.Instance.Global, read again on every access. Subclasses pick their events by
 * implementing the interfaces and their position by overriding GetExecutionOrder.
 */
using Sirenix.OdinInspector;
using UnityEngine;

namespace LorvaTor
{
    [ExecutionOrder(Constants.ExecutionOrder_LifeCycleAttacher)]
    public abstract class LifeCycleAttacher : SerializedMonoBehaviour
    {
        /// <summary>
        /// This value goes to every registration in OnEnable. InputBehaviour and the manager bases
        /// override it with their own Constants entry; any class that does not override it gets
        /// ExecutionOrder_NotImportant.
        /// </summary>
        protected virtual int GetExecutionOrder()
        {
            return Constants.ExecutionOrder_NotImportant;
        }


        protected GameSceneManager GameSceneManager
        {
            get
            {
                // Only Managers.Instance is null-checked; Global is dereferenced directly, so it
                // must be set whenever an instance exists. Every property below follows the same
                // pattern.
                return Managers.Instance?.Global.Scene;
            }
        }

        protected InputManager InputManager
        {
            get
            {
                return Managers.Instance?.Global.Input;
            }
        }

        protected GameManager GameManager
        {
            get
            {
                return Managers.Instance?.Global.Game;
            }
        }

        protected LevelManager LevelManager
        {
            get
            {
                return Managers.Instance?.Global.Level;
            }
        }

        protected MenuManager MenuManager
        {
            get
            {
                return Managers.Instance?.Global.Menu;
            }
        }

        protected HUDManager HUDManager
        {
            get
            {
                return Managers.Instance?.Global.HUD;
            }
        }

        protected SoundManager SoundManager
        {
            get
            {
                return Managers.Instance?.Global.Sound;
            }
        }

        protected StorageManager StorageManager
        {
            get
            {
                return Managers.Instance?.Global.Storage;
            }
        }

        protected PoolManager PoolManager
        {
            get
            {
                return Managers.Instance?.Global.Pool;
            }
        }

        protected AdsMediationManager AdsMediationManager
        {
            get
            {
                return Managers.Instance?.Global.Ads;
            }
        }

        protected SocialManager SocialManager
        {
            get
            {
                return Managers.Instance?.Global.Social;
            }
        }

        protected iAPManager iAPManager
        {
            get
            {
                return Managers.Instance?.Global.InAppPurchase;
            }
        }

        protected NotificationsManager NotificationsManager
        {
            get
            {
                return Managers.Instance?.Global.Notifications;
            }
        }

        protected AnalyticsManager AnalyticsManager
        {
            get
            {
                return Managers.Instance?.Global.Analytics;
            }
        }

        protected RemoteSettingsManager RemoteSettingsManager
        {
            get
            {
                return Managers.Instance?.Global.RemoteSettings;
            }
        }

        /// <summary>
        /// `as` yields null for each interface this object does not implement, and that null is
        /// what reaches AddIfNotNull. LifeCycleManager.Instance is used here without a null check,
        /// so it must exist before any attacher is enabled. Overrides must call base, or the object
        /// is never registered.
        /// </summary>
        public virtual void OnEnable()
        {
            LifeCycleManager.Instance.IInitializationEventsList.AddIfNotNull(this as IInitializationEvents,
                                                                             null,
                                                                             GetExecutionOrder());

            // The second argument is the manager base type tied to that event group; the init,
            // core loop, update, fixed update and ads registrations pass null instead.
            LifeCycleManager.Instance.ISceneEventsList.AddIfNotNull(this as ISceneEvents,
                                                                    typeof(GameSceneManagerBase),
                                                                    GetExecutionOrder());

            LifeCycleManager.Instance.ICoreLoopEventsList.AddIfNotNull(this as ICoreLoopEvents,
                                                                       null,
                                                                       GetExecutionOrder());
            LifeCycleManager.Instance.IUpdateEventsList.AddIfNotNull(this as IUpdateEvents,
                                                                     null,
                                                                     GetExecutionOrder());
            LifeCycleManager.Instance.IFixedUpdateEventsList.AddIfNotNull(this as IFixedUpdateEvents,
                                                                          null,
                                                                          GetExecutionOrder());


            LifeCycleManager.Instance.IMouseInputEventsList.AddIfNotNull(this as IMouseInputEvents,
                                                                         typeof(InputManagerBase),
                                                                         GetExecutionOrder());

            LifeCycleManager.Instance.IKeyboardInputEventsList.AddIfNotNull(this as IKeyboardInputEvents,
                                                                            typeof(InputManagerBase),
                                                                            GetExecutionOrder());

            LifeCycleManager.Instance.IStorageEventsList.AddIfNotNull(this as IStorageEvents,
                                                                      typeof(StorageManagerBase),
                                                                      GetExecutionOrder());


            LifeCycleManager.Instance.IGameLoopEventsList.AddIfNotNull(this as IGameLoopEvents,
                                                                       typeof(GameManagerBase),
                                                                       GetExecutionOrder());

            LifeCycleManager.Instance.ILevelEventsList.AddIfNotNull(this as ILevelEvents,
                                                                    typeof(LevelManagerBase),
                                                                    GetExecutionOrder());


            LifeCycleManager.Instance.ISocialEventsList.AddIfNotNull(this as ISocialEvents,
                                                                     typeof(SocialManagerBase),
                                                                     GetExecutionOrder());

            LifeCycleManager.Instance.IMenuEventsList.AddIfNotNull(this as IMenuEvents,
                                                                   typeof(MenuManagerBase),
                                                                   GetExecutionOrder());

            LifeCycleManager.Instance.IRemoteSettingsEventsList.AddIfNotNull(this as IRemoteSettingsEvents,
                                                                             typeof(RemoteSettingsManager),
                                                                             GetExecutionOrder());

            LifeCycleManager.Instance.IAdsEventsList.AddIfNotNull(this as IAdsEvents,
                                                                  null,
                                                                  GetExecutionOrder());


            LifeCycleManager.Instance.IAPEventsList.AddIfNotNull(this as IIAPEvents,
                                                             typeof(iAPManagerBase),
                                                             GetExecutionOrder());
        }

        /// <summary>
        /// Goes through the same lists as OnEnable, so the object is removed from each list it was
        /// offered to. It returns early when LifeCycleManager.Instance is already null. Overrides
        /// must call base.
        /// </summary>
        public virtual void OnDisable()
        {
            if (LifeCycleManager.Instance == null)
            {
                return;
            }

            LifeCycleManager.Instance.IInitializationEventsList.RemoveIfNotNull(this as IInitializationEvents);
            LifeCycleManager.Instance.ISceneEventsList.RemoveIfNotNull(this as ISceneEvents);
            LifeCycleManager.Instance.ICoreLoopEventsList.RemoveIfNotNull(this as ICoreLoopEvents);
            LifeCycleManager.Instance.IUpdateEventsList.RemoveIfNotNull(this as IUpdateEvents);
            LifeCycleManager.Instance.IFixedUpdateEventsList.RemoveIfNotNull(this as IFixedUpdateEvents);
            LifeCycleManager.Instance.IMouseInputEventsList.RemoveIfNotNull(this as IMouseInputEvents);
            LifeCycleManager.Instance.IKeyboardInputEventsList.RemoveIfNotNull(this as IKeyboardInputEvents);
            LifeCycleManager.Instance.IStorageEventsList.RemoveIfNotNull(this as IStorageEvents);
            LifeCycleManager.Instance.IGameLoopEventsList.RemoveIfNotNull(this as IGameLoopEvents);
            LifeCycleManager.Instance.ILevelEventsList.RemoveIfNotNull(this as ILevelEvents);
            LifeCycleManager.Instance.ISocialEventsList.RemoveIfNotNull(this as ISocialEvents);
            LifeCycleManager.Instance.IMenuEventsList.RemoveIfNotNull(this as IMenuEvents);
            LifeCycleManager.Instance.IRemoteSettingsEventsList.RemoveIfNotNull(this as IRemoteSettingsEvents);
            LifeCycleManager.Instance.IAdsEventsList.RemoveIfNotNull(this as IAdsEvents);
            LifeCycleManager.Instance.IAPEventsList.RemoveIfNotNull(this as IIAPEvents);
        }
    }
}
