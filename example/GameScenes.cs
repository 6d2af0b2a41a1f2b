// The console host's scenes: the bootstrap scene and the main scene built in code, with the
// components, children, names and inspector values that the game's scene files would hold.
using System;
using System.Collections.Generic;
using System.Reflection;
using DG.Tweening;
using LorvaTor;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.UI;

namespace Example
{
    /// <summary>Key objects of the bootstrap scene, as last built.</summary>
    public class BootstrapObjects
    {
        public MessageBox MessageBox;
        public Dictionary<string, MenuScreenBase> Screens = new Dictionary<string, MenuScreenBase>();
        public GameObject AdsDebugButtons;
        public GiftBase Gift;
        public IAPButton RemoveAdsIAPButton;
        public iAPHelper RemoveAdsHelper;
    }

    /// <summary>Key objects of the main scene, as last built (a reload builds new ones).</summary>
    public class MainObjects
    {
        public HUDRefs HUDRefs;
        public CameraManager CameraManager;
        public BallBehaviour Ball;
        public TrajectoryDesigner TrajectoryDesigner;
        public FieldsManager FieldsManager;
        public ExtendedButton InputButton;
        /// <summary>Fields by name ("Field 1 Straight" …, "Field Bonus").</summary>
        public Dictionary<string, FieldRefs> Fields = new Dictionary<string, FieldRefs>();
    }

    /// <summary>
    /// Builds and registers the two scenes. Field layout (tiles 1 × 1 unit, ball radius 0.1, the
    /// ball starts at the field's origin and shoots towards +z):
    /// 1 "Field 1 Straight": 3 × 4 tiles (x -1…1, z 0…3), diamond at (0, 1.5), camera trigger
    ///   (follow the ball) at z 0.8, hole with a gap and GameCompleteTrigger at (0, 3) — won by a
    ///   straight pull.
    /// 2 "Field 2 Corner": booster at z 2, lane turning right at z 3 with a triangle in the
    ///   corner, flat hole at (2, 3), diamond off the path at (0.3, 1.2), camera trigger
    ///   (manual, focus on the ball) at z 2.5.
    /// 3 "Field 3 Hazards": power multiplier pad just ahead of the ball, obstacle (sand) at z 2,
    ///   open left side over water at x -1, z 1…3, hole with a gap at z 4, a Mover decoration.
    /// 4 "Field 4 Mechanics": two lanes (x 0 and 1), breakable wall across x 0 at z 1.5, magnet
    ///   at (1, 2.2), elevator at (1, 3.4), flat hole at (0, 3), a Scaler decoration.
    /// Bonus "Field Bonus": 3 × 4 tiles, three diamonds (one on the middle line), flat hole at
    ///   (-1, 3), off the straight line.
    /// Menus: each Screen_Continue1…3 has a game-loop event button (named "OnGame_Continue" once
    /// awake, as ButtonBehaviour renames it); Screen_Debug (HUD "Debug Button") holds the event
    /// buttons (ToggleFPS, OnGame_Continue, OnGame_OnGameOver, …); "Continue Button" on
    /// Screen_GetTheDiamond and Screen_ContinueFromHighestLevel, "Restart Button" on
    /// Screen_GameOver; "Test Suite Button", "Gift Button", "Remove Ads Button" on the menu canvas.
    /// </summary>
    public static class GameScenes
    {
        public const string BootstrapSceneName = "Bootstrap";
        public const string MainSceneName = "Main";
        public const int PowerMultiplierLayer = 8;
        public const float BallRadius = 0.1f;

        public static BootstrapObjects Bootstrap { get; private set; }
        public static MainObjects Main { get; private set; }

        /// <summary>Registers the bootstrap scene (build index 0) and the main scene (1).</summary>
        public static void Register()
        {
            EngineHost.RegisterScene(BootstrapSceneName, BuildBootstrap);
            EngineHost.RegisterScene(MainSceneName, BuildMain);
        }

        /// <summary>The GameSettings asset: the additive scene's name and the ids the code reads.</summary>
        public static GameSettings CreateGameSettings()
        {
            GameSettings l_Settings = ScriptableObject.CreateInstance<GameSettings>();
            l_Settings.name = "GameSettings";
            l_Settings.SceneSelection.AdditiveScene = MainSceneName;
            l_Settings.General.BundleIdentifier = "com.example.golf";
            l_Settings.General.GameName = "Example Golf";
            l_Settings.AdsMediation.IronSourceAndroidID = "example-android-app-key";
            l_Settings.AdsMediation.IronSourceAppleID = "example-ios-app-key";
            l_Settings.About.GooglePlayId = "com.example.golf";
            l_Settings.About.AppStoreId = "1000000000";
            return l_Settings;
        }

        #region Bootstrap scene

        static void BuildBootstrap()
        {
            BootstrapObjects l_Refs = new BootstrapObjects();
            Bootstrap = l_Refs;

            Obj("LifeCycleManager").AddComponent<LifeCycleManager>();

            // Managers: one child per global manager, wired into Managers.Global.
            GameObject l_ManagersObj = Obj("Managers");
            Managers l_Managers = l_ManagersObj.AddComponent<Managers>();
            ManagersGlobal g = new ManagersGlobal();
            l_Managers.Global = g;
            l_Managers.Local = new ManagersLocal();
            Transform m = l_ManagersObj.transform;

            g.Scene = Obj("GameSceneManager", m).AddComponent<GameSceneManager>();
            g.Input = Obj("InputManager", m).AddComponent<InputManager>();
            g.Game = Obj("GameManager", m).AddComponent<GameManager>();
            g.Game.MaxTrys = 3;
            g.Game.TrysToAddAfterContinue = 5;
            g.Level = Obj("LevelManager", m).AddComponent<LevelManager>();
            g.Menu = Obj("MenuManager", m).AddComponent<MenuManager>();
            g.HUD = Obj("HUDManager", m).AddComponent<HUDManager>();

            GameObject l_SoundObj = Obj("SoundManager", m);
            l_SoundObj.AddComponent<AudioSource>();
            g.Sound = l_SoundObj.AddComponent<SoundManager>();
            g.Sound.DiamondPickUp = Clip("DiamondPickUp");
            g.Sound.BallPot = Clip("BallPot");

            g.Storage = Obj("StorageManager", m).AddComponent<StorageManager>();
            g.Pool = Obj("PoolManager", m).AddComponent<PoolManager>();
            g.Ads = Obj("AdsMediationManager", m).AddComponent<AdsMediationManager>();
            g.Social = Obj("SocialManager", m).AddComponent<SocialManager>();
            g.InAppPurchase = Obj("iAPManager", m).AddComponent<iAPManager>();
            g.Notifications = Obj("NotificationsManager", m).AddComponent<NotificationsManager>();
            g.Notifications.IsEnabled = true;
            g.Analytics = Obj("AnalyticsManager", m).AddComponent<AnalyticsManager>();
            g.Analytics.AppsFlyerKey = "example-appsflyer-key";
            // [RequireComponent] adds DoOnMainThread on the same object.
            g.RemoteSettings = Obj("RemoteSettingsManager", m).AddComponent<RemoteSettingsManager>();
            g.RemoteSettings.RemoteSettingsTimeoutSeconds = 3;

            BuildMenuCanvas(l_Refs, g);
        }

        static void BuildMenuCanvas(BootstrapObjects i_Refs, ManagersGlobal g)
        {
            GameObject l_CanvasObj = UI("Menu Canvas", null);
            Canvas l_Canvas = l_CanvasObj.AddComponent<Canvas>();
            l_Canvas.renderMode = RenderMode.ScreenSpaceOverlay;
            Transform c = l_CanvasObj.transform;

            // The menu screens, each "Canvas Group" → "Screen" → "Close Button".
            MenuScreenBase l_Welcome = MenuScreen<MenuScreenBase>("Screen_Welcome", c);
            Text l_TapText = Label("Tap Text", ScreenOf(l_Welcome), "Tap to play");
            TextBlinker l_Blinker = l_TapText.gameObject.AddComponent<TextBlinker>();
            l_Blinker.Text = l_TapText;
            l_Blinker.Initial = Color.white;
            l_Blinker.Final = new Color(1, 1, 1, 0.2f);
            l_Blinker.Duration = 0.6f;
            l_Blinker.LoopCount = -1;
            l_Blinker.LoopType = LoopType.Yoyo;
            l_Blinker.PlayOnEnable = true;

            foreach (string l_Name in new[] { "Screen_Continue1", "Screen_Continue2", "Screen_Continue3" })
            {
                MenuScreenBase l_Continue = MenuScreen<MenuScreenBase>(l_Name, c);
                Label("Title Text", ScreenOf(l_Continue), "Continue?");
                // The continue button is a game-loop event button set to OnGame_Continue.
                GameLoopEventsBehaviour l_ContinueButton = EventButton<GameLoopEventsBehaviour>("Continue Button", ScreenOf(l_Continue), nameof(IGameLoopEvents.OnGame_Continue));
                l_ContinueButton.GetComponent<Button>().onClick.AddListener(l_Continue.Close);
            }

            MenuScreenBase l_FromHigh = MenuScreen<MenuScreenBase>("Screen_ContinueFromHighestLevel", c);
            Button l_FromHighButton = MakeButton("Continue Button", ScreenOf(l_FromHigh), "Continue from your best");
            l_FromHighButton.onClick.AddListener(g.Game.ContinueFromHighScore);
            l_FromHighButton.onClick.AddListener(l_FromHigh.Close);

            MenuScreenBase l_Diamond = MenuScreen<MenuScreenBase>("Screen_GetTheDiamond", c);
            Label("Title Text", ScreenOf(l_Diamond), "You missed a diamond!");
            Button l_DiamondContinue = MakeButton("Continue Button", ScreenOf(l_Diamond), "Continue");
            l_DiamondContinue.onClick.AddListener(g.Level.LevelComplete);
            l_DiamondContinue.onClick.AddListener(l_Diamond.Close);

            MenuScreenBase l_GameOver = MenuScreen<MenuScreenBase>("Screen_GameOver", c);
            Label("Title Text", ScreenOf(l_GameOver), "Game Over");
            Button l_Restart = MakeButton("Restart Button", ScreenOf(l_GameOver), "Restart");
            // The restart kills every tween (DOTween.KillAll) before the close animation starts.
            l_Restart.onClick.AddListener(g.Game.GameOver);
            l_Restart.onClick.AddListener(l_GameOver.Close);

            // The debug screen (opened by the HUD's Debug Button) holds the event buttons.
            MenuScreenBase l_Debug = MenuScreen<MenuScreenBase>("Screen_Debug", c);
            Transform l_DebugScreen = ScreenOf(l_Debug);
            EventButton<DebugButton>("Debug Button 1", l_DebugScreen, nameof(IAdDebugButton.ToggleFPS));
            EventButton<GameLoopEventsBehaviour>("Debug Button 2", l_DebugScreen, nameof(IGameLoopEvents.OnGame_Continue));
            EventButton<GameLoopEventsBehaviour>("Debug Button 3", l_DebugScreen, nameof(IGameLoopEvents.OnGame_OnGameOver));
            EventButton<GameLoopEventsBehaviour>("Debug Button 4", l_DebugScreen, nameof(IGameLoopEvents.OnGame_Pause));
            EventButton<GameLoopEventsBehaviour>("Debug Button 5", l_DebugScreen, nameof(IGameLoopEvents.OnGame_UnPause));
            EventButton<AdsMediationEventsBehaviour>("Debug Button 6", l_DebugScreen, nameof(IAdsEvents.OnAds_RewardVideoShown));
            EventButton<AdsMediationEventsBehaviour>("Debug Button 7", l_DebugScreen, nameof(IAdsEvents.OnAds_InterstitialShown));
            EventButton<AdsMediationEventsBehaviour>("Debug Button 8", l_DebugScreen, nameof(IAdsEvents.OnAds_BannerShown));
            EventButton<InitializationEventsBehaviour>("Debug Button 9", l_DebugScreen, nameof(ICoreLoopEvents.OnCoreLoop_Awake));

            // The message box: "Canvas Group" (CanvasGroup + Image) → "Screen" → text and buttons.
            GameObject l_BoxObj = UI("MessageBox", c);
            GameObject l_BoxGroup = UI("Canvas Group", l_BoxObj.transform);
            l_BoxGroup.AddComponent<CanvasGroup>();
            l_BoxGroup.AddComponent<Image>();
            Transform l_BoxScreen = UI("Screen", l_BoxGroup.transform).transform;
            Label("Message Text", l_BoxScreen, "");
            MakeButton("Ok Button", l_BoxScreen, "Ok");
            MakeButton("Yes Button", l_BoxScreen, "Yes");
            MakeButton("No Button", l_BoxScreen, "No");
            MakeButton("Next Button", l_BoxScreen, "Next");
            MakeButton("Close Button", l_BoxScreen, "X");
            MessageBox l_Box = l_BoxObj.AddComponent<MessageBox>();
            CallSetRefs(l_Box);

            // The ads debug buttons panel, shown by five taps on the test-suite opener: a button
            // for each test method of the ads manager, named after it.
            GameObject l_AdsDebug = UI("Ads Debug Buttons", c);
            UnityEngine.Events.UnityAction[] l_AdsTests = { g.Ads.TestShowBanner, g.Ads.TestHideBanner, g.Ads.TestDestroyBanner,
                g.Ads.TestLoadInterstitial, g.Ads.TestShowInterstitial, g.Ads.TestShowRewardVideo };
            foreach (UnityEngine.Events.UnityAction l_Test in l_AdsTests)
                MakeButton(l_Test.Method.Name, l_AdsDebug.transform, l_Test.Method.Name).onClick.AddListener(l_Test);
            l_AdsDebug.SetActive(false);
            g.Ads.DebugButtons = l_AdsDebug;
            i_Refs.AdsDebugButtons = l_AdsDebug;

            Button l_TestSuite = MakeButton("Test Suite Button", c, "");
            l_TestSuite.onClick.AddListener(g.Ads.ShowTestSuiteDebugClick);

            // The gift: a GiftBase and its claim button.
            GameObject l_GiftObj = UI("Gift", c);
            GiftBase l_Gift = l_GiftObj.AddComponent<GiftBase>();
            l_Gift.MinutesToAdd = 60;
            Button l_GiftButton = MakeButton("Gift Button", l_GiftObj.transform, "Gift");
            l_GiftButton.onClick.AddListener(l_Gift.ClaimGift);
            i_Refs.Gift = l_Gift;

            // The remove-ads button: Unity IAP button for the no-ads product, with the helper.
            Button l_RemoveAds = MakeButton("Remove Ads Button", c, "No Ads");
            IAPButton l_IAPButton = l_RemoveAds.gameObject.AddComponent<IAPButton>();
            l_IAPButton.productId = iAPManager.k_NoAdsId;
            l_IAPButton.onPurchaseComplete.AddListener(g.InAppPurchase.OnPurchaseComplete);
            l_IAPButton.onPurchaseFailed.AddListener(g.InAppPurchase.OnPurchaseFailed);
            iAPHelper l_Helper = l_RemoveAds.gameObject.AddComponent<iAPHelper>();
            l_Helper.IsRestore = false;
            l_Helper.SetRefs();
            i_Refs.RemoveAdsIAPButton = l_IAPButton;
            i_Refs.RemoveAdsHelper = l_Helper;

            MenuScreensRefs l_MenuRefs = l_CanvasObj.AddComponent<MenuScreensRefs>();
            l_MenuRefs.SetRefs();
            i_Refs.MessageBox = l_Box;
            foreach (MenuScreenBase l_Screen in l_MenuRefs.MenuScreens)
                i_Refs.Screens[l_Screen.name] = l_Screen;
        }

        /// <summary>A menu screen: the component on the root, "Canvas Group" → "Screen" → "Close Button".</summary>
        static T MenuScreen<T>(string i_Name, Transform i_Parent) where T : MenuScreenBase
        {
            GameObject l_Root = UI(i_Name, i_Parent);
            GameObject l_Group = UI("Canvas Group", l_Root.transform);
            l_Group.AddComponent<CanvasGroup>();
            l_Group.AddComponent<Image>();
            GameObject l_Screen = UI("Screen", l_Group.transform);
            MakeButton("Close Button", l_Screen.transform, "X");
            T l_Component = l_Root.AddComponent<T>();
            CallSetRefs(l_Component);
            return l_Component;
        }

        static Transform ScreenOf(MenuScreenBase i_Screen) => i_Screen.Screen;

        /// <summary>The editor's SetRefs button of a menu screen (protected, so by reflection).</summary>
        static void CallSetRefs(MenuScreenBase i_Screen)
        {
            typeof(MenuScreenBase).GetMethod("SetRefs", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .Invoke(i_Screen, null);
        }

        /// <summary>A button with a Text child and a ButtonBehaviour set to i_FunctionName.</summary>
        static T EventButton<T>(string i_Name, Transform i_Parent, string i_FunctionName) where T : ButtonBehaviour
        {
            Button l_Button = MakeButton(i_Name, i_Parent, i_Name);
            T l_Behaviour = l_Button.gameObject.AddComponent<T>();
            l_Behaviour.FunctionName = i_FunctionName;
            return l_Behaviour;
        }

        #endregion

        #region Main scene

        static void BuildMain()
        {
            MainObjects l_Refs = new MainObjects();
            Main = l_Refs;

            // Created first: the refs register in OnInit_Init before the objects that read them.
            GameManagerRefs l_GameRefs = Obj("GameManagerRefs").AddComponent<GameManagerRefs>();

            // The HUD, with every child HUDRefs.SetRefs looks up.
            l_Refs.HUDRefs = BuildHUD(out l_Refs.InputButton, out Canvas l_HUDCanvas);

            // Camera rig.
            GameObject l_RigObj = Obj("Camera Rig");
            CameraManager l_CameraManager = l_RigObj.AddComponent<CameraManager>();
            GameObject l_CameraObj = Obj("Main Camera", l_RigObj.transform, new Vector3(0, 2.2f, -2.6f));
            l_CameraObj.tag = "MainCamera";
            l_CameraObj.transform.localRotation = Quaternion.Euler(38, 0, 0);
            Camera l_Camera = l_CameraObj.AddComponent<Camera>();
            l_Camera.fieldOfView = 60;
            l_CameraManager.CameraRig = l_RigObj.transform;
            l_CameraManager.Camera = l_Camera;
            l_CameraManager.CameraHeight = 8;
            l_CameraManager.SwitchTopViewDuration = 1;
            l_CameraManager.TimeToGetToLastPosByUnit = 0.5f;
            l_CameraManager.FieldOfViewBySizeVertical = new AnimationCurve(new Keyframe(0, 25), new Keyframe(6, 60));
            l_CameraManager.FieldOfViewBySizeHorizontal = new AnimationCurve(new Keyframe(0, 25), new Keyframe(6, 70));
            l_HUDCanvas.worldCamera = l_Camera;
            l_Refs.CameraManager = l_CameraManager;

            // The ball.
            BallBehaviour l_Ball = BuildBall();
            l_Refs.Ball = l_Ball;

            // The trajectory designer and its dots.
            GameObject l_DesignerObj = Obj("Trajectory Designer");
            TrajectoryDesigner l_Designer = l_DesignerObj.AddComponent<TrajectoryDesigner>();
            GameObject l_Dots = Obj("Dots", l_DesignerObj.transform);
            Material l_DotsMaterial = new Material(Shader.Find("Unlit/Color"));
            l_DotsMaterial.name = "Dots";
            for (int i = 0; i < 10; i++)
            {
                GameObject l_Dot = Obj("Dot " + (i + 1), l_Dots.transform);
                l_Dot.AddComponent<MeshRenderer>().sharedMaterial = l_DotsMaterial;
            }
            l_Designer.DotsParent = l_Dots.transform;
            l_Designer.DotsMaterial = l_DotsMaterial;
            l_Designer.OverallMultiplier = 0.1f;
            l_Designer.ForwardMultiplier = 1;
            l_Designer.AngleToStartCurve = 45;
            l_Designer.CurveMultiplier = 10;
            l_Designer.TrajectoryPoints = 50;
            l_Designer.InitDistance = 5;
            l_Designer.DotsOffset = 5;
            l_Designer.DotsAmount = 6;
            l_Designer.SizeMultiplier = 0.9f;
            GameObject l_TrajectoryBG = Obj("Trajectory BG", l_DesignerObj.transform, new Vector3(0, -0.09f, 0));
            l_TrajectoryBG.transform.localRotation = Quaternion.Euler(90, 0, 0);
            SpriteRenderer l_TrajectoryBGRenderer = l_TrajectoryBG.AddComponent<SpriteRenderer>();
            l_Refs.TrajectoryDesigner = l_Designer;

            // Effects.
            ParticleSystem l_LevelComplete = Obj("Level Complete Particles").AddComponent<ParticleSystem>();
            ParticleSystem l_WaterSplash = Obj("Water Splash").AddComponent<ParticleSystem>();

            // Fields.
            FieldsManager l_FieldsManager = BuildFields(l_Refs);
            l_Refs.FieldsManager = l_FieldsManager;

            l_GameRefs.Ball = l_Ball;
            l_GameRefs.TrajectoryDesigner = l_Designer;
            l_GameRefs.LevelCompleteParticles = l_LevelComplete;
            l_GameRefs.FieldSwitch = l_FieldsManager;
            l_GameRefs.CameraManager = l_CameraManager;
            l_GameRefs.WaterSplash = l_WaterSplash;
            l_GameRefs.TrajectoryBG = l_TrajectoryBGRenderer;
        }

        static HUDRefs BuildHUD(out ExtendedButton o_InputButton, out Canvas o_Canvas)
        {
            GameObject l_HUDObj = Obj("HUD");
            HUDRefs l_HUDRefs = l_HUDObj.AddComponent<HUDRefs>();

            GameObject l_CanvasObj = UI("Camera Based Canvas", l_HUDObj.transform);
            o_Canvas = l_CanvasObj.AddComponent<Canvas>();
            o_Canvas.renderMode = RenderMode.ScreenSpaceOverlay;
            Transform c = l_CanvasObj.transform;

            // The full-screen input button sits behind the other HUD elements.
            GameObject l_InputObj = UI("Input Button", c);
            ((RectTransform)l_InputObj.transform).sizeDelta = new Vector2(1080, 1920);
            l_InputObj.AddComponent<Image>();
            o_InputButton = l_InputObj.AddComponent<ExtendedButton>();
            InputButton l_InputButton = l_InputObj.AddComponent<InputButton>();
            l_InputButton.Input = o_InputButton;

            GameObject l_HUDParent = UI("HUD Parent", c);
            Transform p = l_HUDParent.transform;
            MakeButton("Camera Button", p, "Camera");
            MakeButton("Debug Button", p, "Debug");

            GameObject l_DiamondParent = UI("Diamond Parent", p);
            Scaler l_Scaler = l_DiamondParent.AddComponent<Scaler>();
            l_Scaler.FinalScale = Vector3.one * 1.25f;
            l_Scaler.Duration = 0.15f;
            l_Scaler.LoopCount = 2;
            l_Scaler.LoopType = LoopType.Yoyo;
            UI("Diamond Icon", l_DiamondParent.transform).AddComponent<Image>();
            Label("Diamonds Text", l_DiamondParent.transform, "0");
            UI("Star 1", l_DiamondParent.transform).AddComponent<Image>();
            GameObject l_StarExtra = UI("Star Extra Parent", l_DiamondParent.transform);
            for (int i = 0; i < 3; i++)
                UI("Star Extra " + (i + 1), l_StarExtra.transform).AddComponent<Image>();

            GameObject l_Flag = UI("Flag", p);
            Label("Flag Text", l_Flag.transform, "0");
            UI("Trajectory BG", p).AddComponent<Image>();
            UI("Green Dot", p).AddComponent<Image>();
            UI("Ball Mask", p);
            UI("Bottom Clouds", p).AddComponent<Image>();
            GameObject l_Balls = UI("Balls Parent", p);
            for (int i = 0; i < 8; i++)
                UI("Ball " + (i + 1), l_Balls.transform).AddComponent<Image>();
            Label("UDID", p, "").gameObject.SetActive(false);

            CanvasGroup l_Tutorial1 = UI("Tutorial Camera", c).AddComponent<CanvasGroup>();
            Label("Tutorial Text", l_Tutorial1.transform, "Tap the camera for the overhead view");
            CanvasGroup l_Tutorial2 = UI("Tutorial Camera Back", c).AddComponent<CanvasGroup>();
            Label("Tutorial Text", l_Tutorial2.transform, "Tap the camera to go back");

            l_HUDRefs.SetRefs();
            l_HUDRefs.TutorialCanvas = new[] { l_Tutorial1, l_Tutorial2 };
            l_HUDRefs.HUDParent = p;
            return l_HUDRefs;
        }

        static BallBehaviour BuildBall()
        {
            GameObject l_BallObj = Obj("Ball");
            l_BallObj.tag = eTags.Ball.ToString();
            Rigidbody l_Body = l_BallObj.AddComponent<Rigidbody>();
            // The aim simulates the ball with a tenth of the shot as its speed: a mass of 10.
            l_Body.mass = 10;
            l_Body.drag = 0.2f;
            l_Body.isKinematic = true;
            l_BallObj.AddComponent<SphereCollider>().radius = BallRadius;
            BallBehaviour l_Ball = l_BallObj.AddComponent<BallBehaviour>();
            l_Ball.RigidBody = l_Body;

            // Ground check: a small trigger at the bottom of the ball.
            GameObject l_Ground = Obj("Ground Trigger", l_BallObj.transform, new Vector3(0, -0.075f, 0));
            SphereCollider l_GroundCollider = l_Ground.AddComponent<SphereCollider>();
            l_GroundCollider.radius = 0.035f;
            l_GroundCollider.isTrigger = true;
            l_Ball.GroundTrigger = l_Ground.AddComponent<TriggerCheckBase>();

            GameObject l_GreenDot = Obj("Green Dot", l_BallObj.transform, new Vector3(0, -0.0336f, 0));
            l_GreenDot.transform.localScale = new Vector3(0.15f, 0.15f, 0.15f);
            l_Ball.GreenDot = l_GreenDot.AddComponent<SpriteRenderer>();
            l_Ball.CushionParticles = Obj("Cushion Particles", l_BallObj.transform).AddComponent<ParticleSystem>();
            l_Ball.BehindBall = Obj("Behind Ball", l_BallObj.transform, new Vector3(0, 0, -0.05f));
            GameObject l_BaseVFX = Obj("Ball Base VFX", l_BallObj.transform, new Vector3(0, -0.095f, 0));
            l_BaseVFX.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
            l_Ball.BallBaseVFX = l_BaseVFX.AddComponent<SpriteRenderer>();
            l_Ball.BallBaseVFXEase = Ease.OutQuad;

            l_Ball.TimeToDeactivateCurve = 2;
            l_Ball.DragInit = 0.2f;
            l_Ball.DragAfterPlaying = 0.75f;
            l_Ball.DragInHole = 1.5f;
            l_Ball.HeightToKillGame = -1;
            l_Ball.MaxVelocity = 2.5f;
            l_Ball.DistancePercentageFromLastDotToCancelCurvature = 0.1f;
            l_Ball.TimeToGetInHole = 0.3f;
            l_Ball.BoostForce = 80;
            l_Ball.CushionPowerMultiplier = 0.7f;
            l_Ball.TrianglePowerMultiplier = 0.8f;
            l_Ball.TimeToCheckForStoppedBall = 1;
            l_Ball.VelToCheckStoppedBall = 0.25f;
            l_Ball.DragWhenCheckingStoppedBall = 10;
            l_Ball.VelToActivateStoppedBall = 0.15f;
            return l_Ball;
        }

        static FieldsManager BuildFields(MainObjects i_Refs)
        {
            GameObject l_ManagerObj = Obj("Fields Manager");
            FieldsManager l_Manager = l_ManagerObj.AddComponent<FieldsManager>();
            Transform l_Field1Parent = Obj("Field 1 Parent").transform;
            Transform l_Field2Parent = Obj("Field 2 Parent", null, new Vector3(0, -4, 2)).transform;
            Transform l_FieldsParent = Obj("Fields").transform;
            Transform l_BonusParent = Obj("Fields Bonus").transform;

            // Fields wait at the side, as FieldsManager leaves them.
            FieldRefs[] l_Fields =
            {
                BuildField1(l_FieldsParent), BuildField2(l_FieldsParent), BuildField3(l_FieldsParent), BuildField4(l_FieldsParent)
            };
            FieldRefs l_Bonus = BuildBonusField(l_BonusParent);
            foreach (FieldRefs l_Field in l_Fields)
                i_Refs.Fields[l_Field.name] = l_Field;
            i_Refs.Fields[l_Bonus.name] = l_Bonus;

            // The fake ball drops onto the next field while the fields switch.
            GameObject l_FakeBall = Obj("Fake Ball", l_Field2Parent, new Vector3(0, 1.5f, 0));
            l_FakeBall.AddComponent<MeshRenderer>();

            GameObject l_Pole = Obj("Pole");
            Obj("Flag", l_Pole.transform, Vector3.zero).AddComponent<MeshRenderer>();
            TextMeshPro l_PoleText = Obj("Pole Text", l_Pole.transform, new Vector3(0, 0.6f, 0)).AddComponent<TextMeshPro>();
            GameObject l_Hand = Obj("Tutorial Hand Drag", null, new Vector3(0, 0, -0.3f));
            l_Hand.AddComponent<SpriteRenderer>();

            l_Manager.Field1Parent = l_Field1Parent;
            l_Manager.Field2Parent = l_Field2Parent;
            l_Manager.FieldsParent = l_FieldsParent;
            l_Manager.FieldsBonusParent = l_BonusParent;
            l_Manager.FakeBall = l_FakeBall.transform;
            l_Manager.Pole = l_Pole.transform;
            l_Manager.PoleText = l_PoleText;
            l_Manager.TutorialHandDrag = l_Hand;
            l_Manager.Field1AnimDuration = 1.5f;
            l_Manager.Field2AnimDuration = 1.5f;
            l_Manager.SideFieldDistance = 50;
            l_Manager.EndPositionY = 10;
            return l_Manager;
        }

        /// <summary>Field 1: a 3 × 4 green, a diamond on the middle line, a hole with a gap at (0, 3).</summary>
        static FieldRefs BuildField1(Transform i_Parent)
        {
            Transform f = FieldRoot("Field 1 Straight", i_Parent);
            for (int x = -1; x <= 1; x++)
                for (int z = 0; z < 4; z++)
                    AddTile(f, x, z, x == 0 && z == 3 ? TileKind.Hole : TileKind.Plain);
            Walls(f, -1.5f, 1.5f, -0.5f, 3.5f);
            Diamond(f, new Vector3(0, 0, 1.5f));
            CameraTriggerAt(f, new Vector3(0, 0, 0.8f), new Vector3(3, 0.4f, 0.2f), CameraState.FollowBall, MovementAxis.Vertical, Vector3.zero, Vector3.zero, false);
            return FinishField(f);
        }

        /// <summary>Field 2: booster, a corner with a triangle, a flat hole; the diamond is off the path.</summary>
        static FieldRefs BuildField2(Transform i_Parent)
        {
            Transform f = FieldRoot("Field 2 Corner", i_Parent);
            for (int z = 0; z < 4; z++) AddTile(f, 0, z, TileKind.Plain);
            AddTile(f, 1, 3, TileKind.Plain);
            AddTile(f, 2, 3, TileKind.FlatHole);
            // Walls of the L: the lane, then the row at z 3.
            Wall(f, "Cushion Left", new Vector3(-0.55f, 0, 1.5f), new Vector3(0.1f, 0.3f, 4.2f));
            Wall(f, "Cushion Right", new Vector3(0.55f, 0, 1), new Vector3(0.1f, 0.3f, 3.1f));
            Wall(f, "Cushion Back", new Vector3(0, 0, -0.55f), new Vector3(1.2f, 0.3f, 0.1f));
            Wall(f, "Cushion Top", new Vector3(1, 0, 3.55f), new Vector3(3.2f, 0.3f, 0.1f));
            Wall(f, "Cushion Bottom", new Vector3(1.5f, 0, 2.45f), new Vector3(2.0f, 0.3f, 0.1f));
            Wall(f, "Cushion End", new Vector3(2.55f, 0, 3), new Vector3(0.1f, 0.3f, 1.2f));

            // The booster pushes against its forward: turned round, it pushes towards +z.
            GameObject l_Booster = Obj("Booster", f, new Vector3(0, 0, 2));
            l_Booster.transform.localRotation = Quaternion.Euler(0, 180, 0);
            l_Booster.tag = eTags.Booster.ToString();
            Box(l_Booster, Vector3.zero, new Vector3(0.8f, 0.2f, 0.6f), true);

            // The triangle in the corner turns a ball coming up the lane to +x.
            GameObject l_Triangle = Obj("Triangle", f, new Vector3(-0.4f, 0, 3.378f));
            l_Triangle.transform.localRotation = Quaternion.Euler(0, 45, 0);
            l_Triangle.tag = eTags.Triangle.ToString();
            Box(l_Triangle, new Vector3(0, 0.05f, 0), new Vector3(0.9f, 0.3f, 0.9f), false);

            Diamond(f, new Vector3(0.3f, 0, 1.2f));
            CameraTriggerAt(f, new Vector3(0, 0, 2.5f), new Vector3(1, 0.4f, 0.2f), CameraState.ManualSet, MovementAxis.Vertical, new Vector3(1, 0, 1.6f), Vector3.zero, true);
            return FinishField(f);
        }

        /// <summary>Field 3: power multiplier, obstacle, water on the open left side, hole at z 4.</summary>
        static FieldRefs BuildField3(Transform i_Parent)
        {
            Transform f = FieldRoot("Field 3 Hazards", i_Parent);
            for (int z = 0; z < 4; z++) AddTile(f, 0, z, TileKind.Plain);
            AddTile(f, 0, 4, TileKind.Hole);
            Wall(f, "Cushion Right", new Vector3(0.55f, 0, 2), new Vector3(0.1f, 0.3f, 5.2f));
            Wall(f, "Cushion Back", new Vector3(0, 0, -0.55f), new Vector3(1.2f, 0.3f, 0.1f));
            Wall(f, "Cushion Front", new Vector3(0, 0, 4.55f), new Vector3(1.2f, 0.3f, 0.1f));
            Wall(f, "Cushion Left Near", new Vector3(-0.55f, 0, 0), new Vector3(0.1f, 0.3f, 1.2f));
            Wall(f, "Cushion Left Far", new Vector3(-0.55f, 0, 4), new Vector3(0.1f, 0.3f, 1.2f));

            // A pad on the PowerMultiplier layer right ahead of the ball multiplies its shot.
            GameObject l_Power = Obj("Power Multiplier", f, new Vector3(0, 0, 0.45f));
            l_Power.layer = PowerMultiplierLayer;
            Box(l_Power, Vector3.zero, new Vector3(0.9f, 0.2f, 0.1f), true);
            l_Power.AddComponent<PowerMultiplier>().Multiplier = 1.5f;

            GameObject l_Sand = Obj("Obstacle", f, new Vector3(0, 0, 2));
            l_Sand.tag = eTags.Obstacle.ToString();
            Box(l_Sand, Vector3.zero, new Vector3(1, 0.2f, 0.6f), true);
            l_Sand.AddComponent<Obstacle>();

            // Water below the open side: a ball pulled off the lane falls in.
            GameObject l_Water = Obj("Water", f, new Vector3(-1.1f, -0.5f, 2));
            l_Water.tag = eTags.Water.ToString();
            Box(l_Water, Vector3.zero, new Vector3(1.2f, 0.3f, 3.4f), true);

            GameObject l_Cloud = Obj("Cloud", f, new Vector3(1.5f, 0.6f, 2));
            l_Cloud.AddComponent<MeshRenderer>();
            Mover l_Mover = l_Cloud.AddComponent<Mover>();
            l_Mover.IsLocal = true;
            l_Mover.IsRelative = true;
            l_Mover.FinalPosition = new Vector3(0, 0.3f, 0);
            l_Mover.Duration = 1.5f;
            l_Mover.LoopCount = -1;
            l_Mover.LoopType = LoopType.Yoyo;
            l_Mover.PlayOnEnable = true;
            return FinishField(f);
        }

        /// <summary>Field 4: breakable wall, magnet, elevator, flat hole at (0, 3).</summary>
        static FieldRefs BuildField4(Transform i_Parent)
        {
            Transform f = FieldRoot("Field 4 Mechanics", i_Parent);
            for (int z = 0; z < 4; z++)
            {
                AddTile(f, 0, z, z == 3 ? TileKind.FlatHole : TileKind.Plain);
                AddTile(f, 1, z, TileKind.Plain);
            }
            Walls(f, -0.5f, 1.5f, -0.5f, 3.5f);

            // The wall across the left lane: a trigger, with pieces that fly apart.
            GameObject l_Wall = Obj("Breakable Wall", f, new Vector3(0, 0, 1.5f));
            Box(l_Wall, new Vector3(0, 0.05f, 0), new Vector3(1, 0.4f, 0.5f), true);
            l_Wall.AddComponent<BreakableWall>().ExplosionForce = 3;
            for (int i = 0; i < 4; i++)
            {
                GameObject l_Piece = Obj("Piece " + (i + 1), l_Wall.transform, new Vector3(-0.36f + 0.24f * i, 0.02f, 0));
                l_Piece.AddComponent<Rigidbody>().isKinematic = true;
                Box(l_Piece, Vector3.zero, new Vector3(0.22f, 0.24f, 0.08f), false);
            }

            // The magnet pulls a ball inside its field and holds the ball that touches it.
            GameObject l_Magnet = Obj("Magnet", f, new Vector3(1, 0, 2.2f));
            SphereCollider l_Pull = l_Magnet.AddComponent<SphereCollider>();
            l_Pull.radius = 0.5f;
            l_Pull.isTrigger = true;
            l_Magnet.AddComponent<SphereCollider>().radius = 0.12f;
            l_Magnet.AddComponent<Magnet>().Force = 60;

            GameObject l_Elevator = Obj("Elevator", f, new Vector3(1, 0.05f, 3.4f));
            Box(l_Elevator, Vector3.zero, new Vector3(0.9f, 0.3f, 0.2f), false);
            l_Elevator.tag = eTags.Cushion.ToString();
            Elevator l_Lift = l_Elevator.AddComponent<Elevator>();
            l_Lift.FinalPos = new Vector3(1, -0.35f, 3.4f);
            l_Lift.DropDuration = 0.5f;
            l_Lift.PullUpDuration = 0.5f;
            l_Lift.WaitToPullUp = 0.75f;
            l_Lift.WaitBetweenDrops = new Vector2(0.1f, 1);

            GameObject l_Flower = Obj("Flower", f, new Vector3(1.4f, 0.2f, 0.4f));
            l_Flower.AddComponent<MeshRenderer>();
            Scaler l_Scaler = l_Flower.AddComponent<Scaler>();
            l_Scaler.FinalScale = Vector3.one * 1.3f;
            l_Scaler.Duration = 0.8f;
            l_Scaler.LoopCount = -1;
            l_Scaler.LoopType = LoopType.Yoyo;
            l_Scaler.PlayOnEnable = true;
            return FinishField(f);
        }

        /// <summary>The bonus field: a wide green with three diamonds and a flat hole in a corner.</summary>
        static FieldRefs BuildBonusField(Transform i_Parent)
        {
            Transform f = FieldRoot("Field Bonus", i_Parent);
            for (int x = -1; x <= 1; x++)
                for (int z = 0; z < 4; z++)
                    AddTile(f, x, z, x == -1 && z == 3 ? TileKind.FlatHole : TileKind.Plain);
            Walls(f, -1.5f, 1.5f, -0.5f, 3.5f);
            Diamond(f, new Vector3(0, 0, 1.2f));
            Diamond(f, new Vector3(-0.8f, 0, 1.6f));
            Diamond(f, new Vector3(0.8f, 0, 1.6f));
            return FinishField(f);
        }

        static Transform FieldRoot(string i_Name, Transform i_Parent)
        {
            return Obj(i_Name, i_Parent, Vector3.right * 50).transform;
        }

        /// <summary>The editor's SetRefs buttons of the field and its collectibles.</summary>
        static FieldRefs FinishField(Transform i_Field)
        {
            FieldRefs l_Field = i_Field.gameObject.AddComponent<FieldRefs>();
            foreach (Collectible l_Collectible in i_Field.GetComponentsInChildren<Collectible>(true))
                l_Collectible.SetRefs();
            l_Field.SetRefs();
            return l_Field;
        }

        enum TileKind { Plain, Hole, FlatHole }

        /// <summary>
        /// A tile at (x, 0, z): "Tops" (child 0, its "Hole" a FlatHole trigger), "Hole" (a Hole
        /// trigger over a gap in the ground, its first child where the pole stands, a
        /// GameCompleteTrigger below the gap) and the ground, tagged Ground, its top at the ball's
        /// bottom (y -0.1).
        /// </summary>
        static void AddTile(Transform i_Field, int i_X, int i_Z, TileKind i_Kind)
        {
            GameObject l_TileObj = Obj("Tile " + i_X + "," + i_Z, i_Field, new Vector3(i_X, 0, i_Z));
            Tile l_Tile = l_TileObj.AddComponent<Tile>();
            Transform t = l_TileObj.transform;

            GameObject l_Tops = Obj("Tops", t);
            GameObject l_FlatHole = Obj("Hole", l_Tops.transform);
            l_FlatHole.tag = eTags.FlatHole.ToString();
            Box(l_FlatHole, Vector3.zero, new Vector3(0.16f, 0.2f, 0.16f), true);
            l_FlatHole.SetActive(i_Kind == TileKind.FlatHole);

            GameObject l_Hole = Obj("Hole", t);
            l_Hole.tag = eTags.Hole.ToString();
            Box(l_Hole, Vector3.zero, new Vector3(0.3f, 0.2f, 0.3f), true);
            Obj("Pole Point", l_Hole.transform);
            GameObject l_Complete = Obj("Game Complete Trigger", l_Hole.transform, new Vector3(0, -0.36f, 0));
            l_Complete.tag = eTags.GameCompleteTrigger.ToString();
            Box(l_Complete, Vector3.zero, new Vector3(0.36f, 0.48f, 0.36f), true);
            l_Hole.SetActive(i_Kind == TileKind.Hole);

            if (i_Kind == TileKind.Hole)
            {
                // Four pieces of ground round a 0.36 × 0.36 gap.
                Ground(t, "Ground N", new Vector3(0, -0.2f, 0.34f), new Vector3(1, 0.2f, 0.32f));
                Ground(t, "Ground S", new Vector3(0, -0.2f, -0.34f), new Vector3(1, 0.2f, 0.32f));
                Ground(t, "Ground E", new Vector3(0.34f, -0.2f, 0), new Vector3(0.32f, 0.2f, 0.36f));
                Ground(t, "Ground W", new Vector3(-0.34f, -0.2f, 0), new Vector3(0.32f, 0.2f, 0.36f));
            }
            else
            {
                Ground(t, "Ground", new Vector3(0, -0.2f, 0), new Vector3(1, 0.2f, 1));
            }

            l_Tile.Tops = l_Tops.transform;
            l_Tile.Hole = l_Hole.transform;
        }

        static void Ground(Transform i_Tile, string i_Name, Vector3 i_Position, Vector3 i_Size)
        {
            GameObject l_Ground = Obj(i_Name, i_Tile, i_Position);
            l_Ground.tag = eTags.Ground.ToString();
            Box(l_Ground, Vector3.zero, i_Size, false);
            l_Ground.AddComponent<MeshRenderer>();
        }

        /// <summary>Cushions round the rectangle (x from i_MinX to i_MaxX, z likewise).</summary>
        static void Walls(Transform i_Field, float i_MinX, float i_MaxX, float i_MinZ, float i_MaxZ)
        {
            float l_Width = i_MaxX - i_MinX + 0.2f, l_Depth = i_MaxZ - i_MinZ + 0.2f;
            float l_CX = (i_MinX + i_MaxX) * 0.5f, l_CZ = (i_MinZ + i_MaxZ) * 0.5f;
            Wall(i_Field, "Cushion Left", new Vector3(i_MinX - 0.05f, 0, l_CZ), new Vector3(0.1f, 0.3f, l_Depth));
            Wall(i_Field, "Cushion Right", new Vector3(i_MaxX + 0.05f, 0, l_CZ), new Vector3(0.1f, 0.3f, l_Depth));
            Wall(i_Field, "Cushion Back", new Vector3(l_CX, 0, i_MinZ - 0.05f), new Vector3(l_Width, 0.3f, 0.1f));
            Wall(i_Field, "Cushion Front", new Vector3(l_CX, 0, i_MaxZ + 0.05f), new Vector3(l_Width, 0.3f, 0.1f));
        }

        /// <summary>A cushion: a solid box tagged Cushion from the ground up (y -0.1 to 0.2).</summary>
        static void Wall(Transform i_Field, string i_Name, Vector3 i_Position, Vector3 i_Size)
        {
            GameObject l_Wall = Obj(i_Name, i_Field, i_Position + new Vector3(0, 0.05f, 0));
            l_Wall.tag = eTags.Cushion.ToString();
            Box(l_Wall, Vector3.zero, i_Size, false);
        }

        static void Diamond(Transform i_Field, Vector3 i_Position)
        {
            GameObject l_Diamond = Obj("Diamond", i_Field, i_Position);
            Box(l_Diamond, Vector3.zero, new Vector3(0.2f, 0.2f, 0.2f), true);
            Obj("Mesh", l_Diamond.transform).AddComponent<MeshRenderer>();
            Obj("Particle System", l_Diamond.transform).AddComponent<ParticleSystem>();
            l_Diamond.AddComponent<Collectible_Diamond>().DiamondsToAdd = 1;
        }

        static void CameraTriggerAt(Transform i_Field, Vector3 i_Position, Vector3 i_Size, CameraState i_State, MovementAxis i_Axis, Vector3 i_CameraPosition, Vector3 i_CameraRotation, bool i_FocusBall)
        {
            GameObject l_Trigger = Obj("Camera Trigger", i_Field, i_Position);
            Box(l_Trigger, Vector3.zero, i_Size, true);
            CameraTrigger l_Camera = l_Trigger.AddComponent<CameraTrigger>();
            l_Camera.CameraState = i_State;
            l_Camera.MovementAxis = i_Axis;
            l_Camera.Position = i_CameraPosition;
            l_Camera.Rotation = i_CameraRotation;
            l_Camera.FocusBall = i_FocusBall;
        }

        #endregion

        #region Object helpers

        /// <summary>A new object under i_Parent (or at the root) at the local position.</summary>
        static GameObject Obj(string i_Name, Transform i_Parent = null, Vector3 i_LocalPosition = default)
        {
            GameObject l_Obj = new GameObject(i_Name);
            if (i_Parent != null)
                l_Obj.transform.SetParent(i_Parent, false);
            l_Obj.transform.localPosition = i_LocalPosition;
            return l_Obj;
        }

        /// <summary>A UI object (with a RectTransform).</summary>
        static GameObject UI(string i_Name, Transform i_Parent)
        {
            GameObject l_Obj = new GameObject(i_Name, typeof(RectTransform));
            if (i_Parent != null)
                l_Obj.transform.SetParent(i_Parent, false);
            return l_Obj;
        }

        static Text Label(string i_Name, Transform i_Parent, string i_Text)
        {
            Text l_Text = UI(i_Name, i_Parent).AddComponent<Text>();
            l_Text.text = i_Text;
            return l_Text;
        }

        /// <summary>A button: Image + Button, with a "Text" child.</summary>
        static Button MakeButton(string i_Name, Transform i_Parent, string i_Label)
        {
            GameObject l_Obj = UI(i_Name, i_Parent);
            l_Obj.AddComponent<Image>();
            Button l_Button = l_Obj.AddComponent<Button>();
            Label("Text", l_Obj.transform, i_Label);
            return l_Button;
        }

        static BoxCollider Box(GameObject i_Obj, Vector3 i_Center, Vector3 i_Size, bool i_IsTrigger)
        {
            BoxCollider l_Box = i_Obj.AddComponent<BoxCollider>();
            l_Box.center = i_Center;
            l_Box.size = i_Size;
            l_Box.isTrigger = i_IsTrigger;
            return l_Box;
        }

        static AudioClip Clip(string i_Name)
        {
            return AudioClip.Create(i_Name, 4410, 1, 44100, false);
        }

        #endregion
    }
}
