// Shared setup of the tests: a fresh temp save folder, an optional remote-config file, the game
// started through the example's host, the log captured, and frames run until a condition holds.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Example;
using LorvaTor;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Captures every Debug.Log line (from any thread) while it lives.</summary>
    public sealed class LogCapture : IDisposable
    {
        readonly List<string> m_Lines = new List<string>();

        public LogCapture() => Application.logMessageReceived += OnLog;

        void OnLog(string i_Condition, string i_StackTrace, LogType i_Type)
        {
            lock (m_Lines) m_Lines.Add(i_Condition);
        }

        public List<string> Lines { get { lock (m_Lines) return m_Lines.ToList(); } }

        public int Count(string i_Part) => Lines.Count(l => l.Contains(i_Part));

        public bool Has(string i_Part) => Count(i_Part) > 0;

        /// <summary>Lines from i_Start on that contain i_Part.</summary>
        public List<string> Since(int i_Start, string i_Part) => Lines.Skip(i_Start).Where(l => l.Contains(i_Part)).ToList();

        public int Mark => Lines.Count;

        public void Dispose() => Application.logMessageReceived -= OnLog;
    }

    /// <summary>One run of the game on its own save folder; disposing resets the engine and deletes the folder.</summary>
    public sealed class TestGame : IDisposable
    {
        public readonly string Folder;
        public readonly LogCapture Log = new LogCapture();

        public TestGame(object i_Remote = null)
        {
            Folder = Path.Combine(Path.GetTempPath(), "golf-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            Start(i_Remote);
        }

        public string RemoteFile => Path.Combine(Folder, "remote.json");
        public string SaveFile => Path.Combine(Folder, "SavedGame.es3");

        /// <summary>Starts (again) on this folder; i_Remote, when given, is written as the remote-config JSON.</summary>
        public void Start(object i_Remote = null)
        {
            if (i_Remote != null)
                File.WriteAllText(RemoteFile, JsonSerializer.Serialize(i_Remote));
            GameHost.Start(Folder, i_Remote != null ? RemoteFile : null);
            Assert.True(GameHost.IsReady, "the game did not come up");
        }

        public static GameManager Game => GameHost.GameManager;
        public static LorvaTor.ManagersGlobal Global => GameHost.Managers.Global;
        public static StorageData Data => Global.Storage.StorageData;
        public static HostState State => GameHost.GetState();

        /// <summary>Runs frames until i_Done holds; false when i_MaxSeconds of frames pass first.</summary>
        public static bool RunUntil(Func<bool> i_Done, float i_MaxSeconds = 10)
        {
            for (int i = 0; i < i_MaxSeconds * 60 && !EngineHost.HasQuit; i++)
            {
                if (i_Done())
                    return true;
                EngineHost.RunFrame();
            }
            return i_Done();
        }

        /// <summary>Waits for the first Firebase remote update, after which ads and the field order follow it.</summary>
        public void WaitForRemote() => Assert.True(RunUntil(() => Log.Has("OnRemote_FirebaseUpdate()")), "no Firebase update");

        /// <summary>Shoots with a drag and waits until the shot has ended (the game is no longer Playing).</summary>
        public static void Shoot(float i_DX, float i_DY, float i_MaxSeconds = 12)
        {
            GameHost.Drag(i_DX, i_DY);
            Assert.Equal(eGameState.Playing, Game.GameState);
            Assert.True(RunUntil(() => Game.GameState != eGameState.Playing, i_MaxSeconds), "the shot did not end");
        }

        /// <summary>Wins the current field with the W key (passing the diamond screen) and waits for the switch.</summary>
        public static void WinField()
        {
            int l_Field = Game.CurrFieldNum;
            bool l_Bonus = GameHost.Main.FieldsManager.m_IsBonusField;
            GameHost.Key(KeyCode.W);
            if (RunUntil(() => State.OpenScreens.Contains("Screen_GetTheDiamond"), 0.2f))
                TapReady("Continue Button");
            Assert.True(RunUntil(() => Game.GameState == eGameState.Idle && (Game.CurrFieldNum != l_Field || GameHost.Main.FieldsManager.m_IsBonusField != l_Bonus), 5), "the fields did not switch");
        }

        /// <summary>Presses a key that reloads the main scene (E, Q, R) and waits until it is up again.</summary>
        public static void StepField(KeyCode i_Key, int i_Times = 1)
        {
            for (int i = 0; i < i_Times; i++)
            {
                MainObjects l_Main = GameHost.Main;
                GameHost.Key(i_Key);
                Assert.True(RunUntil(() => GameHost.Main != l_Main && GameHost.IsReady, 2), "no reload");
                EngineHost.RunFrame();
            }
        }

        /// <summary>Taps the named button once it takes input (its screen has finished opening).</summary>
        public static void TapReady(string i_Name, float i_MaxSeconds = 2)
        {
            Assert.True(RunUntil(() => GameHost.FindButton(i_Name)?.IsInteractable() == true, i_MaxSeconds), "no button " + i_Name);
            Assert.True(GameHost.Tap(i_Name));
        }

        public static void Click(UnityEngine.UI.Button i_Button)
        {
            i_Button.OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null));
            EngineHost.RunFrame();
        }

        public void Dispose()
        {
            Log.Dispose();
            EngineHost.Reset();
            StandIns.RemoteConfigServer.FilePath = null;
            try { Directory.Delete(Folder, true); } catch (IOException) { }
        }
    }
}

namespace Tests
{
    /// <summary>
    /// A game component listening to the life-cycle events the way the game's own listeners do;
    /// it records each call as "Method" or "Method:argument".
    /// </summary>
    public class EventSpy : LifeCycleAttacher, IIAPEvents, IMenuEvents, IGameLoopEvents, IAdsEvents, IRemoteSettingsEvents, IMouseInputEvents, ISceneEvents
    {
        public readonly List<string> Calls = new List<string>();

        /// <summary>The calls that start with one of the prefixes.</summary>
        public List<string> Only(params string[] i_Prefixes) => Calls.Where(c => i_Prefixes.Any(c.StartsWith)).ToList();
        public int Order = -250;

        protected override int GetExecutionOrder() => Order;

        public static EventSpy Add(int i_Order = -250, string i_Name = "Event Spy", List<string> i_Journal = null)
        {
            GameObject l_Obj = new GameObject(i_Name);
            l_Obj.SetActive(false);
            EventSpy l_Spy = l_Obj.AddComponent<EventSpy>();
            l_Spy.Order = i_Order;
            l_Spy.Journal = i_Journal;
            l_Obj.SetActive(true);
            return l_Spy;
        }

        /// <summary>When set, every call is also written here as "name call", to see the order across spies.</summary>
        public List<string> Journal;

        void Add(string i_Call)
        {
            Calls.Add(i_Call);
            Journal?.Add(name + " " + i_Call);
        }

        public void OnIAP_PurchaseComplete(UnityEngine.Purchasing.Product i_Product) => Add("PurchaseComplete:" + i_Product.definition.id);
        public void OnIAP_PurchaseRestoreComplete(UnityEngine.Purchasing.Product i_Product) => Add("RestoreComplete:" + i_Product.definition.id);
        public void OnIAP_PurchaseFailed(UnityEngine.Purchasing.Product i_Product, UnityEngine.Purchasing.PurchaseFailureReason i_Reason) => Add("PurchaseFailed:" + i_Reason);
        public void OnIAP_PurchaseRestoreFailed(UnityEngine.Purchasing.Product i_Product, UnityEngine.Purchasing.PurchaseFailureReason i_Reason) => Add("RestoreFailed:" + i_Reason);

        public void OnMenu_ScreenOpenStart(MenuScreenBase i_Screen) => Add("OpenStart:" + i_Screen.name);
        public void OnMenu_ScreenOpenEnd(MenuScreenBase i_Screen) => Add("OpenEnd:" + i_Screen.name);
        public void OnMenu_ScreenCloseStart(MenuScreenBase i_Screen) => Add("CloseStart:" + i_Screen.name);
        public void OnMenu_ScreenCloseEnd(MenuScreenBase i_Screen) => Add("CloseEnd:" + i_Screen.name);

        public void OnGame_ModeSelection(eGameMode i_GameMode) => Add("ModeSelection");
        public void OnGame_Start() => Add("Start");
        public void OnGame_Reset() => Add("Reset");
        public void OnGame_Pause() => Add("Pause");
        public void OnGame_UnPause() => Add("UnPause");
        public void OnGame_Continue() => Add("Continue");
        public void OnGame_OnGamePreOver() => Add("PreOver");
        public void OnGame_OnGameOver() => Add("GameOver");

        public void OnAds_BannerShown(string i_AdNetwork, bool i_Success) => Add("Banner:" + i_AdNetwork);
        public void OnAds_InterstitialShown(string i_AdNetwork, bool i_Success) => Add("Interstitial:" + i_AdNetwork);
        public void OnAds_RewardVideoShown(string i_AdNetwork, bool i_Success) => Add("RewardVideo:" + i_AdNetwork);

        public void OnRemote_SettingsUpdate(GameRemoteSettings i_Settings, RemoteSettingsUpdateState i_State) => Add("Settings:" + i_State);
        public void OnRemote_FirebaseUpdate(FirebaseRemoteConfig i_Config, bool i_Result) => Add("Firebase:" + i_Result);

        public void OnMouse_Down(GameObject i_ObjectClicked) => Add("Down");
        public void OnMouse_Hold(GameObject i_ObjectClicked) => Add("Hold");
        public void OnMouse_Up(GameObject i_ObjectClicked) => Add("Up");
        public void OnMouse_Click(GameObject i_ObjectClicked) => Add("Click");
        public void OnMouse_DoubleClick(GameObject i_ObjectClicked) => Add("DoubleClick");
        public void OnMouse_Press(GameObject i_ObjectClicked) => Add("Press");
        public void OnMouse_Drag(GameObject i_ObjectClicked, Vector2 i_DeltaVector) => Add("Drag");

        /// <summary>A ball of the scene being unloaded: the unload is recorded as whether it is gone by then.</summary>
        public BallBehaviour UnloadingBall;

        public void OnScene_Loaded(UnityEngine.SceneManagement.Scene i_Scene, UnityEngine.SceneManagement.LoadSceneMode i_Mode) => Add("Loaded:" + i_Scene.name);
        public void OnScene_UnLoaded(UnityEngine.SceneManagement.Scene i_Scene) => Add("Unloaded:" + (UnloadingBall == null ? "gone" : "alive"));
    }
}
