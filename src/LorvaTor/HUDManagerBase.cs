/*
 * Shows or hides the HUD by switching the GameObject of HUDRefs.HUDParent on or off. Its lifecycle
 * hooks are empty virtual methods; LifeCycleAttacher registers them for init, core loop, update
 * and fixed update, so subclasses can override them.
 */
using Sirenix.OdinInspector;

namespace LorvaTor
{
    public class HUDManagerBase : LifeCycleAttacher,
                                  ICoreLoopEvents,
                                  IInitializationEvents,
                                  IUpdateEvents,
                                  IFixedUpdateEvents
    {
        [ReadOnly]
        public HUDRefs HUDRefs;

        protected override int GetExecutionOrder()
        {
            return Constants.ExecutionOrder_HUDManager;
        }

        public virtual void Show()
        {
            // HUDRefs and its HUDParent must be set before Show or Hide is called.
            HUDRefs.HUDParent.gameObject.SetActive(true);
        }

        public virtual void Hide()
        {
            HUDRefs.HUDParent.gameObject.SetActive(false);
        }

        #region Lifecycle
        public virtual void OnInit_AppLaunch()
        {

        }

        public virtual void OnInit_Init()
        {

        }

        public virtual void OnCoreLoop_Awake()
        {

        }

        public virtual void OnCoreLoop_Start()
        {

        }

        public virtual void OnUpdate_Update()
        {

        }

        public virtual void OnFixedUpdate_Update()
        {

        }

        public virtual void OnCoreLoop_End()
        {

        }

        public virtual void OnCoreLoop_Reset()
        {

        }
        #endregion
    }
}
