/*
 * Acts as a central event hub. It implements each of the fifteen listener interfaces whose lists
 * it holds, and relays every call it receives to the matching sorted list, visiting entries in
 * ascending key order. Each entry first goes through checkListItem, which skips and logs null or
 * destroyed objects instead of throwing. Startup runs through OnInit_Init: initialization
 * listeners, then a once-per-instance launch step, then core-loop Awake, which schedules core-loop
 * Start a frame later. The IsInit flag, set by core-loop Awake and cleared by core-loop End, gates
 * the per-frame and fixed-step relays driven by Unity's Update and FixedUpdate.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;

namespace LorvaTor 
{
	/// <summary>
	/// The Unity script order comes from Constants.ExecutionOrder_LifeCycleManager. The class
	/// derives from Singleton&lt;LifeCycleManager&gt;, whose Awake runs first in Awake below.
	/// </summary>
	[ExecutionOrder(Constants.ExecutionOrder_LifeCycleManager)]
  public class LifeCycleManager : Singleton<LifeCycleManager>,IGameLoopEvents,ILevelEvents,IMenuEvents,IStorageEvents,ISocialEvents,IRemoteSettingsEvents,IMouseInputEvents,IKeyboardInputEvents,IAdsEvents,IIAPEvents,ICoreLoopEvents,IInitializationEvents,ISceneEvents,IUpdateEvents,IFixedUpdateEvents
  {
    /// <summary>
    /// Set the first time OnInit_AppLaunch runs, and cleared only by the one-time reset in
    /// OnValidate. As a result, the launch step fires once per instance even if OnInit_Init is
    /// called again.
    /// </summary>
    [ReadOnly][ShowInInspector]
    bool IsAppOpened = false;
    
    /// <summary>
    /// True between OnCoreLoop_Awake and OnCoreLoop_End. While false, OnUpdate_Update and
    /// OnFixedUpdate_Update return without calling anyone.
    /// </summary>
    [ReadOnly]
    [ShowInInspector]
    public bool IsInit  = false;
    
    /// <summary>
    /// There is one list per listener interface, keyed by an int that sets call order: entries are
    /// visited in ascending key order, so key 10 is called before key 20. SortedList rejects a
    /// duplicate key on Add, so two listeners in the same list cannot share a key.
    /// </summary>
    [ReadOnly]
    [Title("Interfaces")]public SortedList<int,IInitializationEvents> IInitializationEventsList;
    [ReadOnly]public SortedList<int,ISceneEvents> ISceneEventsList;
    [ReadOnly]public SortedList<int,ICoreLoopEvents> ICoreLoopEventsList;
    [ReadOnly]public SortedList<int,IUpdateEvents> IUpdateEventsList;
    [ReadOnly]public SortedList<int,IFixedUpdateEvents> IFixedUpdateEventsList;
    [ReadOnly]public SortedList<int,IMouseInputEvents> IMouseInputEventsList;
    [ReadOnly]public SortedList<int,IKeyboardInputEvents> IKeyboardInputEventsList;
    [ReadOnly]public SortedList<int,IGameLoopEvents> IGameLoopEventsList;
    [ReadOnly]public SortedList<int,ILevelEvents> ILevelEventsList;
    [ReadOnly]public SortedList<int,IMenuEvents> IMenuEventsList;
    [ReadOnly]public SortedList<int,IStorageEvents> IStorageEventsList;
    [ReadOnly]public SortedList<int,ISocialEvents> ISocialEventsList;
    [ReadOnly]public SortedList<int,IRemoteSettingsEvents> IRemoteSettingsEventsList;
    [ReadOnly]public SortedList<int,IAdsEvents> IAdsEventsList;
    [ReadOnly]public SortedList<int,IIAPEvents> IAPEventsList;

    /// <summary>
    /// Guards OnValidate so the lists are reset only once per instance. It starts false on each new
    /// instance.
    /// </summary>
    bool m_IsValidated = false;

    #region AWAKE
    public override void Awake()
    {
      base.Awake();
      // Calling OnValidate here makes sure the lists exist and are empty before any relay touches
      // them, including in builds, where Unity never sends OnValidate.
      OnValidate();
    }

    void OnValidate()
    {
      // Once the flag is set, later editor OnValidate calls do nothing, so changing a value in the
      // inspector does not wipe entries already in the lists.
      if(!m_IsValidated)
      {
        m_IsValidated = true;
        ResetLists();
        IsInit = IsAppOpened = false;
      }
    }
    #endregion

    #region ALL UPDATE METHODS
    /// <summary>
    /// Unity's per-frame message. The relay and its IsInit gate live in the virtual
    /// OnUpdate_Update, so an override of that method changes what runs here.
    /// </summary>
    public void Update()
    {
        OnUpdate_Update();
    }
    
    public void FixedUpdate()
    {
        OnFixedUpdate_Update();
    }
    #endregion

    #region INTERFACE LIST
    /// <summary>
    /// Shown as an inspector button through Odin's Button attribute. Each field is passed by ref,
    /// so the helper can replace the field itself as well as work on its contents.
    /// </summary>
    [Button]void ResetLists()
    {
      Utils.InitAndClearDic(ref IInitializationEventsList);
      Utils.InitAndClearDic(ref ISceneEventsList);
      Utils.InitAndClearDic(ref ICoreLoopEventsList);
      Utils.InitAndClearDic(ref IUpdateEventsList);
      Utils.InitAndClearDic(ref IFixedUpdateEventsList);
      Utils.InitAndClearDic(ref IMouseInputEventsList);
      Utils.InitAndClearDic(ref IKeyboardInputEventsList);
      Utils.InitAndClearDic(ref IGameLoopEventsList);
      Utils.InitAndClearDic(ref ILevelEventsList);
      Utils.InitAndClearDic(ref IMenuEventsList);
      Utils.InitAndClearDic(ref IStorageEventsList);
      Utils.InitAndClearDic(ref ISocialEventsList);
      Utils.InitAndClearDic(ref IRemoteSettingsEventsList);
      Utils.InitAndClearDic(ref IAdsEventsList);
      Utils.InitAndClearDic(ref IAPEventsList);
    }
    /// <summary>
    /// Called by OnScene_UnLoaded before scene listeners are notified, and also available as an
    /// inspector button. It covers the same fifteen lists as ResetLists.
    /// </summary>
    [Button] void ClearNullInLists()
    {
      Utils.ClearNullInDic(IInitializationEventsList);
      Utils.ClearNullInDic(ISceneEventsList);
      Utils.ClearNullInDic(ICoreLoopEventsList);
      Utils.ClearNullInDic(IUpdateEventsList);
      Utils.ClearNullInDic(IFixedUpdateEventsList);
      Utils.ClearNullInDic(IMouseInputEventsList);
      Utils.ClearNullInDic(IKeyboardInputEventsList);
      Utils.ClearNullInDic(IGameLoopEventsList);
      Utils.ClearNullInDic(ILevelEventsList);
      Utils.ClearNullInDic(IMenuEventsList);
      Utils.ClearNullInDic(IStorageEventsList);
      Utils.ClearNullInDic(ISocialEventsList);
      Utils.ClearNullInDic(IRemoteSettingsEventsList);
      Utils.ClearNullInDic(IAdsEventsList);
      Utils.ClearNullInDic(IAPEventsList);
    }
    #endregion

    #region IInitializationEvents
    /// <summary>
    /// Runs startup in a fixed order: time scale reset, initialization listeners, the once-only
    /// launch step, then core-loop Awake, which in turn schedules core-loop Start. Calling it again
    /// repeats everything except the launch step.
    /// </summary>
    public virtual void OnInit_Init()
    {
        // Restores normal time speed before anything runs. The Invoke in OnCoreLoop_Awake counts
        // scaled time, so a time scale of 0 left over from earlier would hold back
        // OnCoreLoop_Start.
        Time.timeScale = 1;
        for(int loopInt=0;loopInt<IInitializationEventsList.Values.Count;loopInt++)
        {
          if(checkListItem(IInitializationEventsList.Values[loopInt]))
          {
            IInitializationEventsList.Values[loopInt].OnInit_Init();
          }
        }

        // Launch runs after the loop above, so every initialization listener has had OnInit_Init
        // before any of them gets OnInit_AppLaunch.
        OnInit_AppLaunch();
        OnCoreLoop_Awake();
    }

    public virtual void OnInit_AppLaunch()
    {
      // IsAppOpened makes this body run at most once per instance; later calls fall through
      // without notifying anyone.
      if(!IsAppOpened)
      {
        // Caps rendering at 60 frames per second, and is set on the first launch only.
        Application.targetFrameRate = 60;
        IsAppOpened = true;
        
        for(int loopInt=0;loopInt<IInitializationEventsList.Values.Count;loopInt++)
        {
            if(checkListItem(IInitializationEventsList.Values[loopInt]))
            {
            IInitializationEventsList.Values[loopInt].OnInit_AppLaunch();
            }
        }
      }
    }
    #endregion

    #region SCENE EVENTS
    /// <summary>
    /// Has the parameter list of a SceneManager.sceneLoaded handler, and passes both values
    /// unchanged to each scene listener.
    /// </summary>
    public void OnScene_Loaded(Scene i_Scene, LoadSceneMode i_LoadedSceneMode)
    {
        for(int loopInt=0;loopInt<ISceneEventsList.Values.Count;loopInt++)
        {
            if(checkListItem(ISceneEventsList.Values[loopInt]))
            {
                ISceneEventsList.Values[loopInt].OnScene_Loaded(i_Scene,i_LoadedSceneMode);
            }
        }
    }
    
    /// <summary>
    /// Has the parameter list of a SceneManager.sceneUnloaded handler.
    /// </summary>
    public void OnScene_UnLoaded(Scene i_Scene)
    {
        // Every list, not just the scene list, goes through ClearNullInLists before the unload
        // callbacks. The unload pass and all later relays therefore work on the cleaned lists.
        ClearNullInLists();
        for(int loopInt=0;loopInt<ISceneEventsList.Values.Count;loopInt++)
        {
            if(checkListItem(ISceneEventsList.Values[loopInt]))
            {
                ISceneEventsList.Values[loopInt].OnScene_UnLoaded(i_Scene);
            }
        }
    }
    #endregion

    #region CORE EVENTS

    /// <summary>
    /// Reused snapshot of the valid core-loop listeners, cleared and refilled by CopyCoreLoopList
    /// before each core-loop relay.
    /// </summary>
    readonly List<ICoreLoopEvents> ICoreLoopEventsListCopy = new List<ICoreLoopEvents>();
    public virtual void OnCoreLoop_Awake()
    {
      // IsInit is set before notifying, so the per-frame relays run from the next Unity Update
      // onward.
      IsInit = true;

      // Dispatch runs over a snapshot, not the live SortedList values. A listener that adds or
      // removes a core-loop entry during its callback therefore does not shift the indices of this
      // pass. Validity is checked once, when the snapshot is taken.
      CopyCoreLoopList();
      for (int loopInt = 0; loopInt < ICoreLoopEventsListCopy.Count; loopInt++)
      {
        ICoreLoopEventsListCopy[loopInt].OnCoreLoop_Awake();
      }

      // Invoke finds its target by name string, so renaming OnCoreLoop_Start breaks this call
      // without a compile error. The delay is one frame's deltaTime, for example about 0.0167 s at
      // 60 fps, which puts Start on a later frame than Awake.
      Invoke("OnCoreLoop_Start",Time.deltaTime);
    }
    /// <summary>
    /// Also reached by name from the Invoke in OnCoreLoop_Awake. It takes a fresh snapshot, so a
    /// listener added between Awake and Start gets Start but not Awake.
    /// </summary>
    public virtual void OnCoreLoop_Start()
    {
      CopyCoreLoopList();
      for (int loopInt = 0; loopInt < ICoreLoopEventsListCopy.Count; loopInt++)
      {
        ICoreLoopEventsListCopy[loopInt].OnCoreLoop_Start();
      }
    }

    /// <summary>
    /// End listeners still run with IsInit true; only afterwards does the flag drop and the
    /// per-frame relays stop.
    /// </summary>
    public virtual void OnCoreLoop_End()
    {
      CopyCoreLoopList();
      for (int loopInt = 0; loopInt < ICoreLoopEventsListCopy.Count; loopInt++)
      {
        ICoreLoopEventsListCopy[loopInt].OnCoreLoop_End();
      }

      IsInit = false;
    }

    /// <summary>
    /// Unlike End, leaves IsInit as it is, so the per-frame relays keep running across a reset.
    /// </summary>
    public virtual void OnCoreLoop_Reset()
    {
      CopyCoreLoopList();
      for (int loopInt = 0; loopInt < ICoreLoopEventsListCopy.Count; loopInt++)
      {
        ICoreLoopEventsListCopy[loopInt].OnCoreLoop_Reset();
      }
    }

    /// <summary>
    /// Keeps the ascending key order of the source list and leaves out entries that checkListItem
    /// rejects, logging one error for each.
    /// </summary>
    void CopyCoreLoopList()
    {
      ICoreLoopEventsListCopy.Clear();
      for(int loopInt=0;loopInt<ICoreLoopEventsList.Values.Count;loopInt++)
      {
          if(checkListItem(ICoreLoopEventsList.Values[loopInt]))
          {
            ICoreLoopEventsListCopy.Add(ICoreLoopEventsList.Values[loopInt]);
          }
      }
    }
    #endregion

    #region HEART BEAT
    /// <summary>
    /// Loop counter kept as a field and set back to 0 at the start of each call.
    /// </summary>
    int m_CachedUpdateInt = 0;
    public virtual void OnUpdate_Update()
    {
      // Returns at once until OnCoreLoop_Awake has set IsInit.
      if(!IsInit)
        return;

        m_CachedUpdateInt = 0;
        // Values.Count is read on every step, so entries that a listener adds or removes during
        // this pass change which entries are reached.
        while(m_CachedUpdateInt < IUpdateEventsList.Values.Count)
        {
            if(checkListItem(IUpdateEventsList.Values[m_CachedUpdateInt]))
            {
            IUpdateEventsList.Values[m_CachedUpdateInt].OnUpdate_Update();
            }
        
        m_CachedUpdateInt = m_CachedUpdateInt + 1;
        }
    }

    int m_CachedFixedUpdateInt = 0;
    /// <summary>
    /// Same pattern as OnUpdate_Update, driven by Unity's FixedUpdate and gated by the same IsInit
    /// flag.
    /// </summary>
    public virtual void OnFixedUpdate_Update()
    {
      if(!IsInit)
        return;

        m_CachedFixedUpdateInt = 0;
        while(m_CachedFixedUpdateInt < IFixedUpdateEventsList.Values.Count)
        {
            if(checkListItem(IFixedUpdateEventsList.Values[m_CachedFixedUpdateInt]))
            {
            IFixedUpdateEventsList.Values[m_CachedFixedUpdateInt].OnFixedUpdate_Update();
            }
        
        m_CachedFixedUpdateInt = m_CachedFixedUpdateInt + 1;
        }
    }
    #endregion

    #region MOUSE INPUT EVENTS
    /// <summary>
    /// Relays a press on the given object to every valid mouse listener in key order. Unlike the
    /// core-loop relays, it reads the live list rather than a snapshot.
    /// </summary>
    public virtual void OnMouse_Down(GameObject i_ObjectClicked)
    {
        for(int loopInt=0;loopInt<IMouseInputEventsList.Values.Count;loopInt++)
        {
            if(checkListItem(IMouseInputEventsList.Values[loopInt]))
            {
                IMouseInputEventsList.Values[loopInt].OnMouse_Down(i_ObjectClicked);
            }
        }
    }
    
    public virtual void OnMouse_Hold(GameObject i_ObjectClicked)
    {
        for(int loopInt=0;loopInt<IMouseInputEventsList.Values.Count;loopInt++)
        {
            if(checkListItem(IMouseInputEventsList.Values[loopInt]))
            {
                IMouseInputEventsList.Values[loopInt].OnMouse_Hold(i_ObjectClicked);
            }
        }
    }
    
    public virtual void OnMouse_Up(GameObject i_ObjectClicked)
    {
        for(int loopInt=0;loopInt<IMouseInputEventsList.Values.Count;loopInt++)
        {
            if(checkListItem(IMouseInputEventsList.Values[loopInt]))
            {
                IMouseInputEventsList.Values[loopInt].OnMouse_Up(i_ObjectClicked);
            }
        }
    }
    
    public virtual void OnMouse_Click(GameObject i_ObjectClicked)
    {
        for(int loopInt=0;loopInt<IMouseInputEventsList.Values.Count;loopInt++)
        {
            if(checkListItem(IMouseInputEventsList.Values[loopInt]))
            {
                IMouseInputEventsList.Values[loopInt].OnMouse_Click(i_ObjectClicked);
            }
        }
    }
    
    public virtual void OnMouse_DoubleClick(GameObject i_ObjectClicked)
    {
        for(int loopInt=0;loopInt<IMouseInputEventsList.Values.Count;loopInt++)
        {
            if(checkListItem(IMouseInputEventsList.Values[loopInt]))
            {
                IMouseInputEventsList.Values[loopInt].OnMouse_DoubleClick(i_ObjectClicked);
            }
        }
    }
    
    public virtual void OnMouse_Press(GameObject i_ObjectClicked)
    {
        for(int loopInt=0;loopInt<IMouseInputEventsList.Values.Count;loopInt++)
        {
            if(checkListItem(IMouseInputEventsList.Values[loopInt]))
            {
                IMouseInputEventsList.Values[loopInt].OnMouse_Press(i_ObjectClicked);
            }
        }
    }
    
    /// <summary>
    /// Passes the drag delta through unchanged, with no filtering here, so a zero delta still
    /// reaches every listener.
    /// </summary>
    public virtual void OnMouse_Drag(GameObject i_ObjectClicked,Vector2 i_DeltaVector)
    {
        for(int loopInt=0;loopInt<IMouseInputEventsList.Values.Count;loopInt++)
        {
            if(checkListItem(IMouseInputEventsList.Values[loopInt]))
            {
                IMouseInputEventsList.Values[loopInt].OnMouse_Drag(i_ObjectClicked, i_DeltaVector);
            }
        }
    }
    #endregion

    #region KEYBOARD INPUT EVENTS
    /// <summary>
    /// Keyboard relays are not virtual, unlike the mouse ones, so a subclass cannot replace them.
    /// Each hands the same KeyCode to every valid keyboard listener.
    /// </summary>
    public void OnKeyboard_KeyDown(KeyCode i_KeyCode)
    {
        for(int loopInt=0;loopInt<IKeyboardInputEventsList.Values.Count;loopInt++)
        {
            if(checkListItem(IKeyboardInputEventsList.Values[loopInt]))
            {
                IKeyboardInputEventsList.Values[loopInt].OnKeyboard_KeyDown(i_KeyCode);
            }
        }
    }
    
    public void OnKeyboard_KeyHold(KeyCode i_KeyCode)
    {
        for(int loopInt=0;loopInt<IKeyboardInputEventsList.Values.Count;loopInt++)
        {
            if(checkListItem(IKeyboardInputEventsList.Values[loopInt]))
            {
                IKeyboardInputEventsList.Values[loopInt].OnKeyboard_KeyHold(i_KeyCode);
            }
        }
    }
    
    public void OnKeyboard_KeyUp(KeyCode i_KeyCode)
    {
        for(int loopInt=0;loopInt<IKeyboardInputEventsList.Values.Count;loopInt++)
        {
            if(checkListItem(IKeyboardInputEventsList.Values[loopInt]))
            {
                IKeyboardInputEventsList.Values[loopInt].OnKeyboard_KeyUp(i_KeyCode);
            }
        }
    }
    #endregion

    #region GAMELOOP EVENTS
    /// <summary>
    /// Passes the selected mode to every valid game-loop listener in key order.
    /// </summary>
    public void OnGame_ModeSelection(eGameMode i_GameMode)
    {
        for(int loopInt=0;loopInt<IGameLoopEventsList.Values.Count;loopInt++)
        {
            if(checkListItem(IGameLoopEventsList.Values[loopInt]))
            {
                IGameLoopEventsList.Values[loopInt].OnGame_ModeSelection(i_GameMode);
            }
        }
    }

    public void OnGame_Start()
    {
        for(int loopInt=0;loopInt<IGameLoopEventsList.Values.Count;loopInt++)
        {
            if(checkListItem(IGameLoopEventsList.Values[loopInt]))
            {
                IGameLoopEventsList.Values[loopInt].OnGame_Start();
            }
        }
    }

    public void OnGame_Reset()
    {
        for(int loopInt=0;loopInt<IGameLoopEventsList.Values.Count;loopInt++)
        {
            if(checkListItem(IGameLoopEventsList.Values[loopInt]))
            {
                IGameLoopEventsList.Values[loopInt].OnGame_Reset();
            }
        }
    }
    
    /// <summary>
    /// Only notifies listeners. It changes neither Time.timeScale nor IsInit, so the Update relays
    /// keep firing while paused unless a listener stops them.
    /// </summary>
    public void OnGame_Pause()
    {
        for(int loopInt=0;loopInt<IGameLoopEventsList.Values.Count;loopInt++)
        {
            if(checkListItem(IGameLoopEventsList.Values[loopInt]))
            {
                IGameLoopEventsList.Values[loopInt].OnGame_Pause();
            }
        }
    }
    
    public void OnGame_UnPause()
    {
        for(int loopInt=0;loopInt<IGameLoopEventsList.Values.Count;loopInt++)
        {
            if(checkListItem(IGameLoopEventsList.Values[loopInt]))
            {
                IGameLoopEventsList.Values[loopInt].OnGame_UnPause();
            }
        }
    }
    
    public void OnGame_Continue()
    {
        for(int loopInt=0;loopInt<IGameLoopEventsList.Values.Count;loopInt++)
        {
            if(checkListItem(IGameLoopEventsList.Values[loopInt]))
            {
                IGameLoopEventsList.Values[loopInt].OnGame_Continue();
            }
        }
    }
    
    /// <summary>
    /// The only virtual relay among the game-loop events, so it is the one a subclass can override.
    /// </summary>
    public virtual void OnGame_OnGamePreOver()
    {
        for(int loopInt=0;loopInt<IGameLoopEventsList.Values.Count;loopInt++)
        {
            if(checkListItem(IGameLoopEventsList.Values[loopInt]))
            {
                IGameLoopEventsList.Values[loopInt].OnGame_OnGamePreOver();
            }
        }
    }
    
    public void OnGame_OnGameOver()
    {
        for(int loopInt=0;loopInt<IGameLoopEventsList.Values.Count;loopInt++)
        {
            if(checkListItem(IGameLoopEventsList.Values[loopInt]))
            {
                IGameLoopEventsList.Values[loopInt].OnGame_OnGameOver();
            }
        }
    }
    #endregion
    
    #region LEVEL EVENTS
    /// <summary>
    /// Each level relay hands the same LevelData object to every valid level listener in key order.
    /// </summary>
    public void OnLevel_Start(LevelData i_Level)
    {
        for(int loopInt=0;loopInt<ILevelEventsList.Values.Count;loopInt++)
        {
            if(checkListItem(ILevelEventsList.Values[loopInt]))
            {
                ILevelEventsList.Values[loopInt].OnLevel_Start(i_Level);
            }
        }
    }
    
    public void OnLevel_Complete(LevelData i_Level)
    {
        for(int loopInt=0;loopInt<ILevelEventsList.Values.Count;loopInt++)
        {
            if(checkListItem(ILevelEventsList.Values[loopInt]))
            {
                ILevelEventsList.Values[loopInt].OnLevel_Complete(i_Level);
            }
        }
    }
    
    public void OnLevel_Fail(LevelData i_Level)
    {
        for(int loopInt=0;loopInt<ILevelEventsList.Values.Count;loopInt++)
        {
            if(checkListItem(ILevelEventsList.Values[loopInt]))
            {
                ILevelEventsList.Values[loopInt].OnLevel_Fail(i_Level);
            }
        }
    }
    #endregion
    
    #region MENU EVENTS
    /// <summary>
    /// Menu relays pass the screen that is opening or closing. Start and End are separate calls, so
    /// a listener sees both edges of a transition.
    /// </summary>
    public void OnMenu_ScreenOpenStart(MenuScreenBase i_MenuScreen)
    {
        for(int loopInt=0;loopInt<IMenuEventsList.Values.Count;loopInt++)
        {
            if(checkListItem(IMenuEventsList.Values[loopInt]))
            {
                IMenuEventsList.Values[loopInt].OnMenu_ScreenOpenStart(i_MenuScreen);
            }
        }
    }
    
    public void OnMenu_ScreenOpenEnd(MenuScreenBase i_MenuScreen)
    {
        for(int loopInt=0;loopInt<IMenuEventsList.Values.Count;loopInt++)
        {
            if(checkListItem(IMenuEventsList.Values[loopInt]))
            {
                IMenuEventsList.Values[loopInt].OnMenu_ScreenOpenEnd(i_MenuScreen);
            }
        }
    }
    
    public void OnMenu_ScreenCloseStart(MenuScreenBase i_MenuScreen)
    {
        for(int loopInt=0;loopInt<IMenuEventsList.Values.Count;loopInt++)
        {
            if(checkListItem(IMenuEventsList.Values[loopInt]))
            {
                IMenuEventsList.Values[loopInt].OnMenu_ScreenCloseStart(i_MenuScreen);
            }
        }
    }
    
    public void OnMenu_ScreenCloseEnd(MenuScreenBase i_MenuScreen)
    {
        for(int loopInt=0;loopInt<IMenuEventsList.Values.Count;loopInt++)
        {
            if(checkListItem(IMenuEventsList.Values[loopInt]))
            {
                IMenuEventsList.Values[loopInt].OnMenu_ScreenCloseEnd(i_MenuScreen);
            }
        }
    }
    #endregion
    
    #region STORAGE EVENTS
    int m_CachedDataValueChangedInt = 0;
    /// <summary>
    /// Counter kept in a field and reset to 0 per call, as in the heartbeat relays.
    /// </summary>
    public virtual void OnStorage_DataValueChanged(StorageData i_StorageData)
    {
        m_CachedDataValueChangedInt = 0;
        while(m_CachedDataValueChangedInt < IStorageEventsList.Values.Count)
        {
            if(checkListItem(IStorageEventsList.Values[m_CachedDataValueChangedInt]))
            {
                IStorageEventsList.Values[m_CachedDataValueChangedInt].OnStorage_DataValueChanged(i_StorageData);
            }
        
        m_CachedDataValueChangedInt = m_CachedDataValueChangedInt + 1;
        }
    }
    #endregion
    
    #region SOCIAL EVENTS
    /// <summary>
    /// Social relays carry no data; each one only tells listeners which login event fired.
    /// </summary>
    public void OnSocial_FacebookLogin()
    {
        for(int loopInt=0;loopInt<ISocialEventsList.Values.Count;loopInt++)
        {
            if(checkListItem(ISocialEventsList.Values[loopInt]))
            {
                ISocialEventsList.Values[loopInt].OnSocial_FacebookLogin();
            }
        }
    }

    public void OnSocial_GameCenterLogin()
    {
        for(int loopInt=0;loopInt<ISocialEventsList.Values.Count;loopInt++)
        {
            if(checkListItem(ISocialEventsList.Values[loopInt]))
            {
                ISocialEventsList.Values[loopInt].OnSocial_GameCenterLogin();
            }
        }
    }
    
    public void OnSocial_GooglePlayLogin()
    {
        for(int loopInt=0;loopInt<ISocialEventsList.Values.Count;loopInt++)
        {
            if(checkListItem(ISocialEventsList.Values[loopInt]))
            {
                ISocialEventsList.Values[loopInt].OnSocial_GooglePlayLogin();
            }
        }
    }
    #endregion

    #region REMOTE SETTINGS EVENTS
    /// <summary>
    /// Both remote-settings relays use the same listener list, so every remote-settings listener
    /// receives both kinds of update.
    /// </summary>
    public void OnRemote_SettingsUpdate(GameRemoteSettings i_GameRemoteSettings,RemoteSettingsUpdateState i_UpdateState)
    {
        for(int loopInt=0;loopInt<IRemoteSettingsEventsList.Values.Count;loopInt++)
        {
            if(checkListItem(IRemoteSettingsEventsList.Values[loopInt]))
            {
                IRemoteSettingsEventsList.Values[loopInt].OnRemote_SettingsUpdate(i_GameRemoteSettings,i_UpdateState);
            }
        }
    }

    /// <summary>
    /// The bool result goes through unchanged, so listeners are told about a failed update as well
    /// as a successful one.
    /// </summary>
    public void OnRemote_FirebaseUpdate(FirebaseRemoteConfig i_FirebaseRemoteConfig,bool i_UpdateResult)
    {
        for(int loopInt=0;loopInt<IRemoteSettingsEventsList.Values.Count;loopInt++)
        {
            if(checkListItem(IRemoteSettingsEventsList.Values[loopInt]))
            {
                IRemoteSettingsEventsList.Values[loopInt].OnRemote_FirebaseUpdate(i_FirebaseRemoteConfig,i_UpdateResult);
            }
        }
    }
    #endregion

    #region ADS EVENTS
    /// <summary>
    /// Ad relays pass the network name and success flag through. A failed show is relayed by the
    /// same method with false.
    /// </summary>
    public void OnAds_BannerShown(string i_AdNetwork,bool i_Success)
    {
        for(int loopInt=0;loopInt<IAdsEventsList.Values.Count;loopInt++)
        {
            if(checkListItem(IAdsEventsList.Values[loopInt]))
            {
                IAdsEventsList.Values[loopInt].OnAds_BannerShown(i_AdNetwork,i_Success);
            }
        }
    }

    public void OnAds_InterstitialShown(string i_AdNetwork, bool i_Success)
    {
        for(int loopInt=0;loopInt<IAdsEventsList.Values.Count;loopInt++)
        {
            if(checkListItem(IAdsEventsList.Values[loopInt]))
            {
                IAdsEventsList.Values[loopInt].OnAds_InterstitialShown(i_AdNetwork,i_Success);
            }
        }
    }

    public void OnAds_RewardVideoShown(string i_AdNetwork,bool i_Success)
    {
        for(int loopInt=0;loopInt<IAdsEventsList.Values.Count;loopInt++)
        {
            if(checkListItem(IAdsEventsList.Values[loopInt]))
            {
                IAdsEventsList.Values[loopInt].OnAds_RewardVideoShown(i_AdNetwork,i_Success);
            }
        }
    }
    #endregion

    #region IAP EVENTS
    /// <summary>
    /// IAP relays hand the purchasing Product, and for failures the PurchaseFailureReason, to every
    /// valid listener. Completion and failure are separate methods.
    /// </summary>
    public void OnIAP_PurchaseComplete(Product i_Product)
    {
        for(int loopInt=0;loopInt<IAPEventsList.Values.Count;loopInt++)
        {
            if(checkListItem(IAPEventsList.Values[loopInt]))
            {
                IAPEventsList.Values[loopInt].OnIAP_PurchaseComplete(i_Product);
            }
        }
    }
    
    public void OnIAP_PurchaseRestoreComplete(Product i_Product)
    {
        for(int loopInt=0;loopInt<IAPEventsList.Values.Count;loopInt++)
        {
            if(checkListItem(IAPEventsList.Values[loopInt]))
            {
                IAPEventsList.Values[loopInt].OnIAP_PurchaseRestoreComplete(i_Product);
            }
        }
    }
    
    public void OnIAP_PurchaseFailed(Product i_Product, PurchaseFailureReason i_Reason)
    {
        for(int loopInt=0;loopInt<IAPEventsList.Values.Count;loopInt++)
        {
            if(checkListItem(IAPEventsList.Values[loopInt]))
            {
                IAPEventsList.Values[loopInt].OnIAP_PurchaseFailed(i_Product, i_Reason);
            }
        }
    }

    public void OnIAP_PurchaseRestoreFailed(Product i_Product, PurchaseFailureReason i_Reason)
    {
        for(int loopInt=0;loopInt<IAPEventsList.Values.Count;loopInt++)
        {
            if(checkListItem(IAPEventsList.Values[loopInt]))
            {
                IAPEventsList.Values[loopInt].OnIAP_PurchaseRestoreFailed(i_Product, i_Reason);
            }
        }
    }
    
    #endregion

    #region misc
    /// <summary>
    /// Returns false and logs an error for a null or destroyed entry so one stale registration
    /// doesn't stop the rest of the dispatch.
    /// </summary>
    bool checkListItem(System.Object i_item)
    {
      // Object here is UnityEngine.Object, whose overloaded != treats a destroyed object as null;
      // a plain reference check would pass a destroyed component. Other items get the ordinary
      // null check.
      if(i_item is Object ? (Object)i_item != null : i_item != null)
      {
        return true;
      }
      else
      {
        Debug.LogError("List has a Null Ref. Please double check when deleting objects if it's deleted from the list also.");
        return false;
      }
    }
    #endregion
  }
}
