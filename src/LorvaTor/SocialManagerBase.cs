/*
 * Base for a social-platform manager that receives initialization, game-loop and social events
 * through the interfaces it implements. Every hook here is an empty virtual method, so a derived
 * class overrides only the events it needs and the rest do nothing.
 */
using UnityEngine;

namespace LorvaTor
{ 
    public class SocialManagerBase : LifeCycleAttacher, IInitializationEvents,
        IGameLoopEvents, ISocialEvents
    {
        /// <summary>
        /// Supplies the social manager's constant to the base class's execution-order hook.
        /// </summary>
        protected override int GetExecutionOrder()
        {
            return Constants.ExecutionOrder_SocialManager;
        }
        //Login
        #region 1. Login
        public virtual void Login(eSocialPlatform i_SocialPlatform)
        {
        }
        public virtual void Logout()
        {
        }

		#endregion

		public virtual void OnGame_ModeSelection(eGameMode i_GameMode)
		{

		}
        public virtual void OnGame_Start()
        {
        }
        public virtual void OnGame_Reset()
        {
        }
        public virtual void OnGame_Pause()
        {
        }
        public virtual void OnGame_UnPause()
        {
        }
        public virtual void OnGame_Continue()
        {
        }
        public virtual void OnGame_OnGamePreOver()
        {
        }
        public virtual void OnGame_OnGameOver()
        {
        }
        public virtual void OnSocial_FacebookLogin()
        {
        }

        public virtual void OnSocial_GameCenterLogin()
        {
        }

        public virtual void OnSocial_GooglePlayLogin()
        {
        }
        public virtual void OnInit_AppLaunch()
        {
        }


        public virtual void OnInit_Init()
        {
        }
    }
}
