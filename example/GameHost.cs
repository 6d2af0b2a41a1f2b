// The console host: sets up what the Unity player would (save folder, layers, resources, remote
// config), loads the bootstrap scene, runs frames and plays the commands of standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using LorvaTor;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    /// <summary>What the "state" command reports.</summary>
    public class HostState
    {
        public eGameState GameState;
        /// <summary>GameManager.CurrFieldNum + 1 (fields count from 1).</summary>
        public int FieldNumber;
        /// <summary>The name of the current field's object, e.g. "Field 1 Straight".</summary>
        public string FieldName;
        public bool IsBonusField;
        public int Score;
        public int HighScore;
        public int ShotsLeft;
        public Vector3 BallPosition;
        public bool BallActive;
        public int Diamonds;
        public List<string> OpenScreens = new List<string>();

        public override string ToString()
        {
            StringBuilder l_Text = new StringBuilder();
            l_Text.AppendLine("--- state ---");
            l_Text.AppendLine("game state: " + GameState);
            l_Text.AppendLine("field: " + FieldNumber + " (" + FieldName + (IsBonusField ? ", bonus" : "") + ")");
            l_Text.AppendLine("score: " + Score);
            l_Text.AppendLine("high score: " + HighScore);
            l_Text.AppendLine("shots left: " + ShotsLeft);
            l_Text.AppendLine(string.Format(CultureInfo.InvariantCulture, "ball: ({0:0.00}, {1:0.00}, {2:0.00}){3}",
                BallPosition.x, BallPosition.y, BallPosition.z, BallActive ? "" : " hidden"));
            l_Text.AppendLine("diamonds: " + Diamonds);
            l_Text.AppendLine("open screens: " + (OpenScreens.Count == 0 ? "none" : string.Join(", ", OpenScreens)));
            l_Text.Append("--- end ---");
            return l_Text.ToString();
        }
    }

    public static class GameHost
    {
        public const string Usage =
            "usage: Example [--save DIR] [--remote-config FILE]; commands, one a line: wait SECONDS | drag DX DY | key KEYCODE | tap NAME | state | quit";

        /// <summary>Frames a drag moves over (half a second at 60 frames a second).</summary>
        public const int DragFrames = 30;

        public static Managers Managers => Managers.Instance;
        public static GameManager GameManager => Managers.Instance?.Global.Game;
        public static BootstrapObjects Bootstrap => GameScenes.Bootstrap;
        public static MainObjects Main => GameScenes.Main;

        /// <summary>True once the main scene is loaded and the life cycle has started.</summary>
        public static bool IsReady =>
            LifeCycleManager.Instance != null && LifeCycleManager.Instance.IsInit && GameManager != null && GameManager.Refs != null;

        /// <summary>
        /// Starts the game afresh: resets the engine, sets the save folder, the layers, the
        /// GameSettings resource and the remote-config file, registers the scenes, loads the
        /// bootstrap scene and runs frames until the game is up (at most 5 s of frames).
        /// </summary>
        public static void Start(string i_SaveFolder, string i_RemoteConfigFile = null)
        {
            EngineHost.Reset();
            ResetGameStatics();

            string l_SaveFolder = Path.GetFullPath(string.IsNullOrEmpty(i_SaveFolder) ? "save" : i_SaveFolder);
            Directory.CreateDirectory(l_SaveFolder);

            EngineHost.SetPersistentDataPath(l_SaveFolder);
            StandIns.RemoteConfigServer.FilePath = string.IsNullOrEmpty(i_RemoteConfigFile) ? null : Path.GetFullPath(i_RemoteConfigFile);
            EngineHost.SetLayerName(0, "Default");
            EngineHost.SetLayerName(2, "Ignore Raycast");
            EngineHost.SetLayerName(5, "UI");
            EngineHost.SetLayerName(GameScenes.PowerMultiplierLayer, eLayers.PowerMultiplier.ToString());
            EngineHost.RegisterResource("GameSettings", GameScenes.CreateGameSettings());

            GameScenes.Register();
            SceneManager.LoadScene(0);

            for (int i = 0; i < 300 && !IsReady && !EngineHost.HasQuit; i++)
                EngineHost.RunFrame();
        }

        /// <summary>
        /// Statics of the game's code that a new player process starts without; cleared so a
        /// second start in the same process (tests) begins like a fresh launch.
        /// </summary>
        static void ResetGameStatics()
        {
            typeof(StorageManagerBase).GetField("s_file", BindingFlags.Static | BindingFlags.NonPublic)?.SetValue(null, null);
            RemoteSettingsManager.s_WasLastUpdatedFromServer = false;
            iAPManager.OnRemoveAdsPurchased = null;
            object l_Tasks = typeof(DoOnMainThread).GetField("tasks", BindingFlags.Static | BindingFlags.NonPublic)?.GetValue(null);
            (l_Tasks as Queue<Action>)?.Clear();
        }

        #region Commands

        /// <summary>Plays one command line and returns what it prints (may be empty).</summary>
        public static string RunCommand(string i_Line)
        {
            string[] l_Parts = (i_Line ?? "").Trim().Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
            if (l_Parts.Length == 0)
                return "";
            string l_Args = l_Parts.Length > 1 ? l_Parts[1].Trim() : "";

            try
            {
                switch (l_Parts[0].ToLowerInvariant())
                {
                    case "wait":
                        EngineHost.RunSeconds(ParseFloat(l_Args));
                        return "";
                    case "drag":
                        string[] l_Delta = l_Args.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                        if (l_Delta.Length != 2)
                            return "error: drag DX DY";
                        Drag(ParseFloat(l_Delta[0]), ParseFloat(l_Delta[1]));
                        return "";
                    case "key":
                        if (!Enum.TryParse(l_Args, true, out KeyCode l_Key))
                            return "error: unknown key " + l_Args;
                        Key(l_Key);
                        return "";
                    case "tap":
                        return Tap(l_Args) ? "" : "error: no active button named " + l_Args;
                    case "state":
                        return GetState().ToString();
                    case "quit":
                        Quit();
                        return "";
                    default:
                        return "error: unknown command " + l_Parts[0] + " (" + Usage + ")";
                }
            }
            catch (FormatException)
            {
                return "error: bad number in: " + i_Line;
            }
        }

        /// <summary>
        /// Presses the input button at the screen centre, moves the pointer by (i_DX, i_DY) pixels
        /// linearly over DragFrames frames, releases it and runs one more frame.
        /// </summary>
        public static void Drag(float i_DX, float i_DY)
        {
            ExtendedButton l_Input = Main?.InputButton;
            if (l_Input == null || EngineHost.HasQuit)
                return;

            Vector3 l_Start = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0);
            Vector3 l_Delta = new Vector3(i_DX, i_DY, 0);
            EngineHost.SetMousePosition(l_Start);
            l_Input.OnPointerDown(new PointerEventData(null));
            for (int i = 1; i <= DragFrames; i++)
            {
                EngineHost.SetMousePosition(l_Start + l_Delta * ((float)i / DragFrames));
                EngineHost.RunFrame();
            }
            l_Input.OnPointerUp(new PointerEventData(null));
            EngineHost.RunFrame();
        }

        public static void Key(KeyCode i_Key)
        {
            EngineHost.PressKey(i_Key);
            EngineHost.RunFrame();
        }

        /// <summary>
        /// Clicks the active button whose object is named i_Name (a visible one first: every
        /// CanvasGroup above it shows), then runs a frame. False when there is none.
        /// </summary>
        public static bool Tap(string i_Name)
        {
            Button l_Button = FindButton(i_Name);
            if (l_Button == null)
                return false;
            l_Button.OnPointerClick(new PointerEventData(null));
            EngineHost.RunFrame();
            return true;
        }

        public static Button FindButton(string i_Name)
        {
            Button l_Found = null;
            foreach (Button l_Button in UnityEngine.Object.FindObjectsOfType<Button>())
            {
                if (l_Button.name != i_Name || !l_Button.gameObject.activeInHierarchy)
                    continue;
                if (IsVisible(l_Button.transform))
                    return l_Button;
                if (l_Found == null)
                    l_Found = l_Button;
            }
            return l_Found;
        }

        static bool IsVisible(Transform i_Transform)
        {
            for (Transform t = i_Transform; t != null; t = t.parent)
            {
                CanvasGroup l_Group = t.GetComponent<CanvasGroup>();
                if (l_Group != null && l_Group.alpha <= 0)
                    return false;
            }
            return true;
        }

        /// <summary>Application.Quit: OnApplicationQuit reaches every component (the storage saves).</summary>
        public static void Quit()
        {
            if (!EngineHost.HasQuit)
                Application.Quit();
        }

        public static HostState GetState()
        {
            HostState l_State = new HostState();
            GameManager l_Game = GameManager;
            if (l_Game == null)
                return l_State;

            l_State.GameState = l_Game.GameState;
            l_State.FieldNumber = l_Game.CurrFieldNum + 1;
            l_State.ShotsLeft = l_Game.MaxTrys - l_Game.m_CurrTrys;
            l_State.Score = Managers.Instance.Global.Level.Score;
            l_State.HighScore = Managers.Instance.Global.Level.HighScore;
            l_State.Diamonds = Managers.Instance.Global.Storage.StorageData.Diamonds;

            GameManagerRefs l_Refs = l_Game.Refs;
            if (l_Refs != null)
            {
                l_State.FieldName = l_Refs.FieldSwitch.CurrField != null ? l_Refs.FieldSwitch.CurrField.name : "";
                l_State.IsBonusField = l_Refs.FieldSwitch.m_IsBonusField;
                l_State.BallPosition = l_Refs.Ball.transform.position;
                l_State.BallActive = l_Refs.Ball.gameObject.activeInHierarchy;
            }

            MenuScreensRefs l_Menus = Managers.Instance.Global.Menu.MenuScreensRefs;
            if (l_Menus != null)
            {
                foreach (MenuScreenBase l_Screen in l_Menus.MenuScreens)
                {
                    if (l_Screen != null && l_Screen.gameObject.activeInHierarchy && l_Screen.CanvasGroup != null && l_Screen.CanvasGroup.alpha > 0)
                        l_State.OpenScreens.Add(l_Screen.name);
                }
            }
            return l_State;
        }

        #endregion

        static float ParseFloat(string i_Text)
        {
            return float.Parse(i_Text, NumberStyles.Float, CultureInfo.InvariantCulture);
        }
    }
}
