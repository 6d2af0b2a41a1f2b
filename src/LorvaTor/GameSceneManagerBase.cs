/*
 * Drives scene loading for the app. On Start it additively loads the main scene named in
 * GameSettings, makes it the active scene and then starts LifeCycleManager initialization. When
 * IsOnlySimulateLoad is set, it skips the load and starts initialization at once. Loads and
 * unloads run as coroutines that notify LifeCycleManager through OnScene_Loaded or
 * OnScene_UnLoaded and then invoke a completion callback. A reload chains the end of the core
 * loop, an awaited unload and a fresh load.
 */
using System;
using System.Collections;
using DG.Tweening;
using Sirenix.OdinInspector;
using Sirenix.Utilities;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace LorvaTor
{
    /// <summary>.
    /// MainScene is Additive
    /// </summary>
    [ExecutionOrder(Constants.ExecutionOrder_GameSceneManager)]
    public abstract class GameSceneManagerBase : LifeCycleAttacher, ISceneEvents
    {
        /// <summary>
        /// Gates only the Debug.LogErrorFormat traces; the analytics event for a missing main scene
        /// is sent either way.
        /// </summary>
        public bool IsSceneDebuggingEnabled;
        /// <summary>
        /// When true, Start calls OnInit_Init directly and no scene is loaded.
        /// </summary>
        public bool IsOnlySimulateLoad;

        /// <summary>
        /// Read from the GameSettings global config on every access, so a changed config takes
        /// effect at the next load or unload.
        /// </summary>
        [ShowInInspector]
        public string MainScene => 
            GlobalConfig<GameSettings>.Instance.SceneSelection.AdditiveScene;    // always additive
         
        protected override int GetExecutionOrder()
        {
            return Constants.ExecutionOrder_GameSceneManager;
        }
        //=====================
        private void Start()
        {
            if (IsOnlySimulateLoad ==false)
                LoadMainScene();
            else
                Singleton<LifeCycleManager>.Instance.OnInit_Init(); 
        }

        #region Mana Scene & Core Loop

        [BoxGroup("Debug")]
        [Button]
        public void LoadMainScene()
        {
            // With a null or empty name nothing loads and OnInit_Init is never reached, so
            // initialization stops here apart from the logged event.
            if (!string.IsNullOrEmpty(MainScene))
                //For Release
                LoadScene(MainScene, LoadSceneMode.Additive, false, OnMainSceneLoaded);
            else
            {
                if (IsSceneDebuggingEnabled)
                    Debug.LogErrorFormat("{0}: {1}, MainScene is Null", name, nameof(LoadMainScene));
				AnalyticsManager.LogEventCritical("MainScene is Null", "None");


			}
		}

        private void OnMainSceneLoaded()
        { 
            // An additively loaded scene does not become the active scene by itself, so it is set
            // active by name before initialization begins.
            SceneManager.SetActiveScene(SceneManager.GetSceneByName(MainScene));
            Singleton<LifeCycleManager>.Instance.OnInit_Init();
        }
 
        [BoxGroup("Debug")][Button]
        public void UnLoadMainScene()
        {
            // Passes false for async, so the coroutine does not wait for the unload, and
            // OnMainSceneUnloaded runs in the same frame the unload is requested.
            UnLoadScene(MainScene, false, OnMainSceneUnloaded);
        }

        private void OnMainSceneUnloaded()
        {
            Singleton<LifeCycleManager>.Instance.OnCoreLoop_End();
        }

        [BoxGroup("Debug")]
        [Button]
        public void ReloadMainScene()
        {
            if (IsSceneDebuggingEnabled)
                Debug.LogErrorFormat("SCENE RELOAD STARTED: {0}", MainScene);
            // Kills every active tween without completing it, so no tween keeps driving objects in
            // the scene being unloaded.
            DOTween.KillAll(false);
            // The core loop ends at once, so no update reaches the unloading scene; the main scene
            // is loaded again only once the unload is done, so the name lookup finds the new copy.
            OnMainSceneUnloaded();
            // Unlike UnLoadMainScene, this waits for the unload to finish. LoadMainScene then runs
            // as the callback, loading the scene again and calling OnInit_Init again.
            UnLoadScene(MainScene, true, LoadMainScene);
        }
        #endregion  Mana Scene

        #region Multi Scene
        protected void LoadScene(string i_SceneName, LoadSceneMode i_LoadSceneMode, bool i_IsAsync, Action i_OnSceneLoadedCallback = null)
        {
            if (IsSceneDebuggingEnabled)
                Debug.LogErrorFormat("SCENE LOADED STARTED: {0}", i_SceneName);
            StartCoroutine(LoadSceneCoroutine(i_SceneName, i_LoadSceneMode, i_IsAsync, i_OnSceneLoadedCallback));
        }

        IEnumerator LoadSceneCoroutine(string i_SceneName, LoadSceneMode i_LoadSceneMode, bool i_IsAsync, Action i_OnSceneLoadedCallback = null)
        {
            
            if (i_IsAsync)
            {
                // The async operation is polled once per frame until it reports done.
                var ao = SceneManager.LoadSceneAsync(i_SceneName, i_LoadSceneMode);
                while (!ao.isDone)
                {
                    yield return null;
                }
            }
            else
            {
                // SceneManager.LoadScene completes on the next frame, so the coroutine yields once
                // before looking the scene up by name.
                SceneManager.LoadScene(i_SceneName, i_LoadSceneMode);
                yield return null;
            }

            Scene scene = SceneManager.GetSceneByName(i_SceneName);
            OnScene_Loaded(scene, i_LoadSceneMode);
            i_OnSceneLoadedCallback.InvokeSafe();
        }
        
        public void OnScene_Loaded(Scene i_Scene, LoadSceneMode i_LoadSceneMode)
        {
            Singleton<LifeCycleManager>.Instance.OnScene_Loaded(i_Scene, i_LoadSceneMode);
            if (IsSceneDebuggingEnabled)
                Debug.LogErrorFormat("SCENE LOADED FINISHED: {0}", i_Scene.name);
        }

        protected void UnLoadScene(string i_SceneName, bool i_IsAsync, Action i_OnSceneUnLoadedCallback = null)
        {
            if (IsSceneDebuggingEnabled)
                Debug.LogErrorFormat("SCENE UNLOADED STARTED: {0}", i_SceneName);
            StartCoroutine(UnLoadSceneCoroutine(i_SceneName, i_IsAsync, i_OnSceneUnLoadedCallback));
        }

        IEnumerator UnLoadSceneCoroutine(string i_SceneName, bool i_IsAsync, Action i_OnSceneUnLoadedCallback = null)
        {
            // The unload is always requested asynchronously. i_IsAsync only decides whether to
            // wait for it before notifying and calling back; without waiting, no yield happens
            // before the callback.
            AsyncOperation ao = SceneManager.UnloadSceneAsync(i_SceneName);
            if (i_IsAsync==true)
            {
                while (!ao.isDone)
                {
                    yield return null;
                }
            }
            Scene scene = SceneManager.GetSceneByName(i_SceneName);
            OnScene_UnLoaded(scene);
            i_OnSceneUnLoadedCallback.InvokeSafe();
            yield return null;
        }
        public void OnScene_UnLoaded(Scene i_Scene)
        {
            if (IsSceneDebuggingEnabled)
                Debug.LogErrorFormat("SCENE UNLOADED FINISHED: {0}", i_Scene.name);
            Singleton<LifeCycleManager>.Instance.OnScene_UnLoaded(i_Scene);
        }
        #endregion
    }
}
