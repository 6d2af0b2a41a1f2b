/*
 * Tracks the game's mode, state and continue count, and forwards each gameplay event to
 * LifeCycleManager so other listeners receive it. While continues remain, a game over first moves
 * to a pre-over state and opens the continue screen. A second game over, or one with no continues
 * left, counts the attempt, may show an interstitial ad and restarts. Restarting either reloads
 * the main scene or resets tweens, time scale and the core loop in place. Subclasses extend the
 * virtual hooks.
 */
using DG.Tweening;
using Sirenix.OdinInspector;
using Sirenix.Utilities;
using UnityEngine;

namespace LorvaTor
{
    public class GameManagerBase : LifeCycleAttacher, IInitializationEvents, IGameLoopEvents, ILevelEvents, ICoreLoopEvents
    {
        /// <summary>
        /// Should be one of the names in m_ContinueScreenNames, which the inspector dropdown
        /// offers; OnGame_OnGamePreOver opens this screen.
        /// </summary>
        [ValueDropdown("m_ContinueScreenNames"), Title("Game Continue Configuration"), PropertyOrder(-5), ShowInInspector] public string ContinueScreenName = "Screen_Continue3";
        [Title("Game Configuration"), PropertyOrder(-5)]  public bool FullReload = true;
        [PropertyOrder(-5)] public eGameMode GameMode;
        [PropertyOrder(-5), ReadOnly] public eGameState GameState;
        [PropertyOrder(-4), ReadOnly] public int CurrContinuesAmount;
        /// <summary>
        /// Read from the game settings on every access, so no value is stored here.
        /// </summary>
        [PropertyOrder(-5), ShowInInspector, InfoBox("Controlled via AdsMediation")] public int MaxContinuesAmount{ get => GlobalConfig<GameSettings>.Instance.AdsMediation.MaxContinueAmount;}
        
        private string[] m_ContinueScreenNames = new string[] { "Screen_Continue1", "Screen_Continue2", "Screen_Continue3" };

        
        #region execution order

        protected override int GetExecutionOrder() { return Constants.ExecutionOrder_GameManager; }

        #endregion
        
        #region Events

        /// <summary>
        /// Pauses first and then replaces the Paused state, so OnQuitMenuClose can tell a quit-menu
        /// pause from an ordinary one.
        /// </summary>
        public void OnQuitMenuOpen()
        {
            if (GameManager.GameState != eGameState.Playing) return;
            this.OnGame_Pause();
            GameState = eGameState.QuitMenuOpened;
        }
        
        public void OnQuitMenuClose()
        {
            // Unpauses only when the quit menu caused the pause; OnGame_UnPause then sets the
            // state back to Playing.
            if (GameState == eGameState.QuitMenuOpened)
            {
                this.OnGame_UnPause();
            }
        }

        #endregion

        #region functions

        public virtual void RestartGame()
        {
            this.RestartGame(FullReload);
        }
        
        public virtual void RestartGame(bool i_FullReload)
        {
            // A full reload marks the state as reloading before the scene reloads. Otherwise
            // running tweens are killed without completing, time scale is set back to normal
            // speed, and the core loop is reset in the current scene.
            if (i_FullReload)
            {
                this.GameState = eGameState.IsReloading;
                GameSceneManager.ReloadMainScene();
            }
            else
            {
                DOTween.KillAll(false);
                Time.timeScale = 1f;
            
                LifeCycleManager.Instance.OnCoreLoop_Reset();
            }
        }
        
        public void TryShowInterstitial()
        {
            Debug.Log($"{name}-{nameof(TryShowInterstitial)}(): CurrContinuesAmount: {CurrContinuesAmount} SessionAttempts: {StorageManager.StorageData.SessionAttempts} InterstitialGameOverCounter: {RemoteSettingsManager.FirebaseRemoteConfig.InterstitialGameOverCounter}");
            
            // Both values must be positive, which also keeps the modulo from dividing by zero.
            // With a counter of 3, attempts 3, 6 and 9 show the ad and the others do not.
            if (StorageManager.StorageData.SessionAttempts > 0 && RemoteSettingsManager.FirebaseRemoteConfig.InterstitialGameOverCounter > 0)
            {
                if (StorageManager.StorageData.SessionAttempts % RemoteSettingsManager.FirebaseRemoteConfig.InterstitialGameOverCounter == 0)
                {
                    AdsMediationManager.ShowInterstitial();    
                }    
            }
        }

        #endregion

        #region CoreLoop

        public virtual void OnCoreLoop_Awake()
        {
            GameState = eGameState.Idle;
            CurrContinuesAmount = 0;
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
            GameState = eGameState.Idle;
            CurrContinuesAmount = 0;
        }

        #endregion
        
        #region Game Mode & UI Interactions

        public virtual void OnGame_ModeSelection(eGameMode i_GameMode)
        {
            this.GameMode = i_GameMode;
            LifeCycleManager.Instance.OnGame_ModeSelection(i_GameMode);
        }
        
        public virtual void OnGame_Start()
        {
            this.GameState = eGameState.Playing;
            LifeCycleManager.Instance.OnGame_Start();
        }

        public virtual void OnGame_Reset()
        {
            this.GameState = eGameState.Idle;
            LifeCycleManager.Instance.OnGame_Reset();
            CurrContinuesAmount = 0;
        }

        public virtual void OnGame_Pause()
        {
            if (this.GameState == eGameState.Playing)
            {
                this.GameState = eGameState.Paused;    
            }
            
            LifeCycleManager.Instance.OnGame_Pause();
        }
        
        public virtual void OnGame_UnPause()
        {
            if (this.GameState == eGameState.Paused || this.GameState == eGameState.QuitMenuOpened)
            {
                this.GameState = eGameState.Playing;
            }
            LifeCycleManager.Instance.OnGame_UnPause();
        }
        
        public virtual void OnGame_Continue()
        {
            // Only a continue from the pre-over state counts toward MaxContinuesAmount; a continue
            // from any other state just resumes play.
            if (GameState == eGameState.GamePreOver)
            {
                CurrContinuesAmount++;
            }

            GameState = eGameState.Playing;
            LifeCycleManager.Instance.OnGame_Continue();
        }

        public virtual void OnGame_OnGamePreOver()
        {
            GameState = eGameState.GamePreOver;
            LifeCycleManager.Instance.OnGame_OnGamePreOver();
            MenuManager.OpenMenuScreen(ContinueScreenName);
        }
        
        public virtual void OnGame_OnGameOver()
        {
            // Example with MaxContinuesAmount 1: the first game over, with zero continues used,
            // goes to pre-over. After one continue the count is 1, so the next game over falls
            // through to the real game over. A game over while already in pre-over, such as
            // declining the continue, also falls through.
            if (GameState != eGameState.GamePreOver && CurrContinuesAmount < MaxContinuesAmount)
            {
                OnGame_OnGamePreOver();
                return;
            }
            
            // The attempt is counted before TryShowInterstitial runs, so its modulo check includes
            // this attempt.
            StorageManager.StorageData.SessionAttempts++;
            StorageManager.StorageData.TotalSessionAttempts++;
            GameState = eGameState.GameOver;
            LifeCycleManager.Instance.OnGame_OnGameOver();
            TryShowInterstitial();
            GameManager.RestartGame();
        }

        #endregion

        #region Levels

        public virtual void OnLevel_Start(LevelData i_LevelData)
        {
        }

        public virtual void OnLevel_Complete(LevelData i_LevelData)
        {
            GameState = eGameState.Finished;
        }
        
        public virtual void OnLevel_Fail(LevelData i_LevelData)
        {
        }

        #endregion

        #region Initialization

        /// <summary>
        /// SessionAttempts is cleared on each app launch; TotalSessionAttempts is not reset here.
        /// </summary>
        public virtual void OnInit_AppLaunch()
        {
            StorageManager.StorageData.SessionAttempts = 0;
        }

        public virtual void OnInit_Init()
        {
        }

        #endregion
    }
}
