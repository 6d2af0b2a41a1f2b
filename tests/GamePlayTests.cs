// One short test for each thing the game does, played through the example's host.
using System.IO;
using System.Linq;
using Example;
using LorvaTor;
using UnityEngine;
using Xunit;
using static Tests.TestGame;

namespace Tests
{
    /// <summary>
    /// The helpers Shoot, WinField, StepField, TapReady and RunUntil, and State, Global, Game and
    /// Data, are brought in through the static using of TestGame.
    /// </summary>
    public class GamePlayTests
    {
        [Fact]
        public void StartIsIdleOnField1WithAllShotsShown()
        {
            using TestGame t = new TestGame();
            // Init is done and the first launch is logged before any frame runs; one second later
            // the game sits idle on field 1 with three shots.
            Assert.True(LifeCycleManager.Instance.IsInit);
            Assert.True(t.Log.Has("LogEvent app_launch GameLaunch=1"));
            EngineHost.RunSeconds(1);

            HostState s = State;
            Assert.Equal(eGameState.Idle, s.GameState);
            Assert.Equal(1, s.FieldNumber);
            Assert.Equal("Field 1 Straight", s.FieldName);
            Assert.Equal(3, s.ShotsLeft);
            Transform l_Balls = Global.HUD.HUDRefs.BallsTransformParent;
            // The x scale of the five ball slots mirrors the shots left: three at 1 and the other
            // two at 0.
            Assert.Equal(new[] { 1f, 1f, 1f, 0f, 0f }, Enumerable.Range(0, 5).Select(i => l_Balls.GetChild(i).localScale.x));
        }

        [Fact]
        public void PullBackShowsDotsThenShootsForward()
        {
            using TestGame t = new TestGame();
            ExtendedButton l_Input = GameHost.Main.InputButton;
            // The press starts at the screen centre and the mouse then moves 200 pixels down, a
            // pull straight back.
            Vector3 l_Centre = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
            EngineHost.SetMousePosition(l_Centre);
            l_Input.OnPointerDown(new UnityEngine.EventSystems.PointerEventData(null));
            EngineHost.SetMousePosition(l_Centre + new Vector3(0, -200, 0));
            EngineHost.RunSeconds(0.2f);

            TrajectoryDesigner l_Designer = GameHost.Main.TrajectoryDesigner;
            // While the press is held, the aim dots, the ball's green dot and the first dot are
            // shown, and the last dot lies ahead at z above 0.5.
            Assert.True(l_Designer.DotsParent.gameObject.activeSelf);
            Assert.True(GameHost.Main.Ball.GreenDot.gameObject.activeSelf);
            Assert.True(l_Designer.DotsParent.GetChild(0).gameObject.activeSelf);
            Assert.True(l_Designer.LastDotPosition.z > 0.5f);

            // Release shoots: play starts, the dots hide and after 0.3 s the ball has moved
            // forward. x stays 0 to three decimals because the pull had no sideways part.
            l_Input.OnPointerUp(new UnityEngine.EventSystems.PointerEventData(null));
            EngineHost.RunSeconds(0.3f);
            Assert.Equal(eGameState.Playing, Game.GameState);
            Assert.False(l_Designer.DotsParent.gameObject.activeSelf);
            Assert.True(GameHost.Main.Ball.transform.position.z > 0.2f);
            Assert.Equal(0f, GameHost.Main.Ball.transform.position.x, 3);
        }

        [Fact]
        public void StoppedShotIsCountedAndNextShotAimsFromTheBall()
        {
            using TestGame t = new TestGame();
            // A 60-pixel pull stops short of the hole: the game is idle again, one shot is used
            // and the ball rests between z 0.1 and 2.5.
            Shoot(0, -60);

            HostState s = State;
            Assert.Equal(eGameState.Idle, s.GameState);
            Assert.Equal(2, s.ShotsLeft);
            Assert.True(s.BallPosition.z > 0.1f && s.BallPosition.z < 2.5f);
            Assert.False(GameHost.Main.Ball.IsInitPos);
            // The next aim starts where the ball stopped, so the trajectory designer sits exactly
            // on the ball.
            Assert.Equal(s.BallPosition, GameHost.Main.TrajectoryDesigner.transform.position);
            EngineHost.RunSeconds(1);
            // A second later the HUD slot at index 2 has shrunk to 0 while index 1 stays at 1, so
            // with two shots left the slots empty from the highest index.
            Assert.Equal(0f, Global.HUD.HUDRefs.BallsTransformParent.GetChild(2).localScale.x);
            Assert.Equal(1f, Global.HUD.HUDRefs.BallsTransformParent.GetChild(1).localScale.x);
        }

        [Fact]
        public void HoleWinsTheFieldAndSwitchesToTheNext()
        {
            using TestGame t = new TestGame();
            // A 200-pixel pull reaches the hole, and RunUntil polls until field 2 is loaded and
            // idle.
            Shoot(0, -200);
            Assert.True(RunUntil(() => State.FieldNumber == 2 && Game.GameState == eGameState.Idle, 5));

            HostState s = State;
            // The new field starts fresh with three shots and the ball at the origin, while score
            // and high score both become 1 and the completion is logged with LevelId 1.
            Assert.Equal("Field 2 Corner", s.FieldName);
            Assert.Equal(1, s.Score);
            Assert.Equal(1, s.HighScore);
            Assert.Equal(3, s.ShotsLeft);
            Assert.Equal(Vector3.zero, s.BallPosition);
            Assert.True(t.Log.Has("LogEvent level_complete LevelId=1"));
        }

        [Fact]
        public void OutOfShotsOffersAContinueThenEndsTheGame()
        {
            using TestGame t = new TestGame();
            // Three short shots use all three; the game then waits in GamePreOver, and a second
            // later the continue screen is open.
            for (int i = 0; i < 3; i++)
                Shoot(0, -40);
            Assert.Equal(eGameState.GamePreOver, Game.GameState);
            EngineHost.RunSeconds(1);
            Assert.Contains("Screen_Continue3", State.OpenScreens);

            // Continuing gives five shots and returns to idle. T then ends the game, counting one
            // session attempt, and the game-over screen opens a second later.
            TapReady("OnGame_Continue");
            Assert.Equal(5, State.ShotsLeft);
            Assert.Equal(eGameState.Idle, Game.GameState);

            GameHost.Key(KeyCode.T);
            Assert.Equal(eGameState.GameOver, Game.GameState);
            Assert.Equal(1, Data.SessionAttempts);
            EngineHost.RunSeconds(1);
            Assert.Contains("Screen_GameOver", State.OpenScreens);
        }
    
        [Fact]
        public void DiamondIsPickedUpCountedAndShownOnTheHUD()
        {
            using TestGame t = new TestGame();
            // The diamond component is taken before the shot so that the pickup can be checked on
            // it afterwards: renderer off, particles playing and the sound source playing.
            Collectible_Diamond l_Diamond = GameHost.Main.Fields["Field 1 Straight"].GetComponentInChildren<Collectible_Diamond>();
            GameHost.Drag(0, -200);
            // The straight 200-pixel pull on field 1 picks up the diamond.
            Assert.True(RunUntil(() => Data.Diamonds == 1, 5));

            Assert.False(l_Diamond.MeshRenderer.enabled);
            Assert.True(l_Diamond.Particles.isPlaying);
            Assert.True(Global.Sound.GetComponent<AudioSource>().isPlaying);
            Assert.Equal(1, Game.DiamondsPicked);
            // The HUD counter follows within half a second.
            Assert.True(RunUntil(() => Global.HUD.HUDRefs.DiamondsText.text == "1", 0.5f));
        }

        [Fact]
        public void CameraFollowsTheBallAndTheCameraButtonSwitchesTheOverheadViewHidingTheTutorial()
        {
            using TestGame t = new TestGame();
            // With this flag set, LevelToShowTutorial1 fields are won in a row, after which the
            // first tutorial canvas is active.
            Data.NeverShowDiamondScreen = true;
            for (int i = 0; i < Game.LevelToShowTutorial1; i++)
                WinField();
            CanvasGroup l_Tutorial = Global.HUD.HUDRefs.TutorialCanvas[0];
            Assert.True(l_Tutorial.gameObject.activeSelf);
            CameraManager l_Camera = GameHost.Main.CameraManager;
            Shoot(0, -60);
            // During the shot the camera state is FollowBall. Two seconds later the rig's z is
            // past 0.3 and within 0.1 of the ball's z.
            Assert.Equal(CameraState.FollowBall, l_Camera.CurrCameraData.CameraState);
            EngineHost.RunSeconds(2);
            float l_Gap = State.BallPosition.z - l_Camera.CameraRig.position.z;
            Assert.True(l_Camera.CameraRig.position.z > 0.3f && System.Math.Abs(l_Gap) < 0.1f, "rig z " + l_Camera.CameraRig.position.z);

            // A Camera Button tap switches views over about 1.2 s. The overhead view puts the
            // camera at local y 8 looking straight down (pitch 90) and hides the tutorial.
            Assert.True(GameHost.Tap("Camera Button"));
            EngineHost.RunSeconds(1.2f);
            Assert.True(l_Camera.IsTopView);
            Assert.False(l_Tutorial.gameObject.activeSelf);
            Assert.Equal(8f, l_Camera.Camera.transform.localPosition.y, 2);
            Assert.Equal(90f, l_Camera.Camera.transform.localRotation.eulerAngles.x, 1);

            // The second tap returns to the follow view at local y 2.2 and pitch 38.
            Assert.True(GameHost.Tap("Camera Button"));
            EngineHost.RunSeconds(1.2f);
            Assert.False(l_Camera.IsTopView);
            Assert.Equal(2.2f, l_Camera.Camera.transform.localPosition.y, 2);
            Assert.Equal(38f, l_Camera.Camera.transform.localRotation.eulerAngles.x, 1);
        }

        [Fact]
        public void FieldElementsActOnTheBallAndDecorationsMove()
        {
            using TestGame t = new TestGame();
            // The welcome screen's Tap Text blinks: its alpha drops by more than 0.2 within 0.3 s.
            UnityEngine.UI.Text l_TapText = GameHost.Bootstrap.Screens["Screen_Welcome"].transform.FindDeepChild<UnityEngine.UI.Text>("Tap Text");
            float l_Alpha = l_TapText.color.a;
            EngineHost.RunSeconds(0.3f);
            Assert.True(l_TapText.color.a < l_Alpha - 0.2f);
            // Closing the welcome screen stops its blinker.
            Global.Menu.CloseMenuScreen("Screen_Welcome");
            EngineHost.RunSeconds(0.6f);
            // Once the close has run for 0.6 s, the alpha is read again and must not change over
            // the next 0.3 s.
            l_Alpha = l_TapText.color.a;
            EngineHost.RunSeconds(0.3f);
            Assert.Equal(l_Alpha, l_TapText.color.a);

            // Field 2: the booster speeds the ball up, the triangle turns it to +x with its multiplier.
            StepField(KeyCode.E);
            // The ball's Rigidbody is read directly for position, velocity and drag.
            BallBehaviour l_Ball = GameHost.Main.Ball;
            Rigidbody l_Body = l_Ball.RigidBody;
            GameHost.Drag(0, -200);
            Assert.True(RunUntil(() => l_Body.position.z > 1.6f, 3));
            // The z speed when the ball passes z 1.6 is the entry speed, and the booster must add
            // more than 1 to it within a second.
            float l_Entry = l_Body.velocity.z;
            Assert.True(RunUntil(() => l_Body.velocity.z > l_Entry + 1, 1));
            float l_Before = 0;
            // The assignment sits on the right of the ||, so it runs only while x velocity is at
            // most 0.5. l_Before therefore keeps the z speed from the last poll before the turn,
            // and the loop also stops if the z speed goes negative.
            Assert.True(RunUntil(() => l_Body.velocity.x > 0.5f || (l_Before = l_Body.velocity.z) < 0, 3));
            // The speed after the turn, divided by the speed before it, must lie just under
            // TrianglePowerMultiplier. For example, with a multiplier of 1.5 and 4 before, the
            // magnitude must be between 5.88 and 6.
            Assert.InRange(l_Body.velocity.magnitude / l_Before, l_Ball.TrianglePowerMultiplier - 0.03f, l_Ball.TrianglePowerMultiplier);

            // Field 3 (after the hole, passing the diamond screen): the obstacle slows the ball; the
            // Mover moves its cloud.
            TapReady("Continue Button", 6);
            Assert.True(RunUntil(() => State.FieldName == "Field 3 Hazards" && Game.GameState == eGameState.Idle, 8));
            Transform l_Cloud = GameHost.Main.Fields["Field 3 Hazards"].transform.Find("Cloud");
            float l_CloudY = l_Cloud.localPosition.y;
            GameHost.Drag(0, -300);
            Assert.True(RunUntil(() => l_Body.position.z > 1.5f, 3));
            // At z 1.5 the ball still has DragInit, and past z 1.8 it must have DragAfterPlaying,
            // so the drag switches between those two depths.
            Assert.Equal(l_Ball.DragInit, l_Body.drag);
            Assert.True(RunUntil(() => l_Body.position.z > 1.8f, 1));
            Assert.Equal(l_Ball.DragAfterPlaying, l_Body.drag);
            // By then the cloud's local y differs from its starting value.
            Assert.NotEqual(l_CloudY, l_Cloud.localPosition.y);

            // Field 4 (after the hole): a straight shot breaks the wall; the elevator and decorations move.
            Assert.True(RunUntil(() => State.FieldName == "Field 4 Mechanics" && Game.GameState == eGameState.Idle, 8));
            FieldRefs l_Field = GameHost.Main.Fields["Field 4 Mechanics"];
            Transform l_Wall = l_Field.transform.Find("Breakable Wall");
            Transform l_Elevator = l_Field.transform.Find("Elevator");
            Transform l_Flower = l_Field.transform.Find("Flower");

            GameHost.Drag(0, -200);
            // The hit wall's Rigidbody leaves kinematic mode first, and then the wall object is
            // deactivated. After that the elevator sinks below -0.3 and the flower's scale is no
            // longer 1.
            Assert.True(RunUntil(() => !l_Wall.GetComponentInChildren<Rigidbody>().isKinematic, 3));
            Assert.True(RunUntil(() => !l_Wall.gameObject.activeSelf, 3));
            Assert.True(RunUntil(() => l_Elevator.localPosition.y < -0.3f, 3));
            Assert.NotEqual(1f, l_Flower.localScale.x);
        }

        [Fact]
        public void KeysRestartWinStepFieldsUseUpShotsAndQuit()
        {
            using TestGame t = new TestGame();
            // E steps to the next field and Q steps back. Winning moves on and scores, and R
            // restarts at field 1 with score 0 and the welcome screen open again.
            StepField(KeyCode.E);
            Assert.Equal(2, State.FieldNumber);
            StepField(KeyCode.Q);
            Assert.Equal(1, State.FieldNumber);
            WinField();
            Assert.Equal(2, State.FieldNumber);
            Assert.Equal(1, State.Score);
            StepField(KeyCode.R);
            Assert.Equal(1, State.FieldNumber);
            Assert.Equal(0, State.Score);
            Assert.True(RunUntil(() => State.OpenScreens.Contains("Screen_Welcome"), 1));
            // T uses up the shots, giving GamePreOver, and continuing makes the field playable
            // again.
            GameHost.Key(KeyCode.T);
            Assert.Equal(eGameState.GamePreOver, Game.GameState);
            TapReady("OnGame_Continue");

            GameHost.Drag(0, -60);
            // Escape during play opens the quit menu and hides the welcome screen, and No resumes
            // play without quitting.
            GameHost.Key(KeyCode.Escape);
            EngineHost.RunSeconds(0.6f);
            Assert.Equal(eGameState.QuitMenuOpened, Game.GameState);
            Assert.DoesNotContain("Screen_Welcome", State.OpenScreens);
            Assert.True(GameHost.Tap("No Button"));
            EngineHost.RunSeconds(0.6f);
            Assert.Equal(eGameState.Playing, Game.GameState);
            Assert.False(EngineHost.HasQuit);

            // A second Escape followed by Yes quits the engine host.
            GameHost.Key(KeyCode.Escape);
            EngineHost.RunSeconds(0.6f);
            Assert.True(GameHost.Tap("Yes Button"));
            Assert.True(EngineHost.HasQuit);
        }

        [Fact]
        public void SavedDataIsReadAtTheNextStartAndLaunchesCounted()
        {
            using TestGame t = new TestGame();
            // Quit writes the save, which is read back here straight from its JSON.
            Data.Diamonds = 7;
            GameHost.Quit();
            Assert.Equal(7, SavedInt(t, "Diamonds"));

            // Starting again counts a second launch, restores the diamonds and shows them on the
            // HUD 0.1 s later.
            t.Start();
            Assert.Equal(2, Data.GameLaunch);
            Assert.Equal(7, Data.Diamonds);
            EngineHost.RunSeconds(0.1f);
            Assert.Equal("7", Global.HUD.HUDRefs.DiamondsText.text);
        }

        [Fact]
        public void RemoteConfigFileReplacesTheDefaults()
        {
            using TestGame t = new TestGame(new { LevelsOrder = "1,2,4,3", IsDebugMenuEnabled = false, InputType = "Curved", InterstitialGameOverCounter = 2 });
            // The anonymous object's values replace the config defaults: LevelsOrder and InputType
            // are set, the debug button is hidden and the levels order is logged as a user
            // property.
            t.WaitForRemote();
            FirebaseRemoteConfig l_Config = Global.RemoteSettings.FirebaseRemoteConfig;
            Assert.Equal("1,2,4,3", l_Config.LevelsOrder);
            Assert.Equal("Curved", l_Config.InputType);
            Assert.False(Global.HUD.HUDRefs.DebugButton.gameObject.activeSelf);
            Assert.True(t.Log.Has("SetUserProperty LevelsOrder_1=1,2,4,3"));

            // The settings update must follow within 5 s with no timeout logged, and the
            // interstitial counter arrives as 2.
            Assert.True(RunUntil(() => t.Log.Has("OnRemote_SettingsUpdate"), 5));
            Assert.False(t.Log.Has("onRemoteSettingsTimeout()"));
            Assert.Equal(2, Global.RemoteSettings.GameRemoteSettings.InterstitialGameOverCounter);
        }

        [Fact]
        public void MediationStartsAfterTheFirstFirebaseUpdateThenShowsAds()
        {
            using TestGame t = new TestGame(new { IsAdsDebugEnabled = true });
            t.WaitForRemote();
            EngineHost.RunSeconds(2);
            System.Collections.Generic.List<string> l = t.Log.Lines;
            // The mediation init line must come after the first remote update line. FindIndex
            // gives -1 when no init line exists, which also fails the comparison.
            Assert.True(l.FindIndex(x => x.StartsWith("[IronSource] init")) > l.IndexOf("OnRemote_FirebaseUpdate()"));
            Assert.True(t.Log.Has("[IronSource] loadBanner BANNER BOTTOM"));
            Assert.True(t.Log.Has("[IronSource] loadInterstitial"));

            // Showing an interstitial counts it for the day, and the reward video calls back
            // before ShowRewardVideo returns.
            Global.Ads.ShowInterstitial();
            Assert.True(t.Log.Has("[IronSource] showInterstitial"));
            Assert.Equal(1, Data.TotalInterstitialViewedInDay);
            string l_Reward = null;
            Global.Ads.ShowRewardVideo(r => l_Reward = r, IronSourceRewardVideo.k_RewardVideoRevivePlacementId);
            Assert.Equal("ironSource", l_Reward);

            // Five taps on the Test Suite Button open the ads debug panel.
            for (int i = 0; i < 5; i++)
                Assert.True(GameHost.Tap("Test Suite Button"));
            Assert.True(GameHost.Bootstrap.AdsDebugButtons.activeSelf);

            // The panel's buttons reach the ads manager's test methods.
            Assert.True(GameHost.Tap("TestLoadInterstitial"));
            Assert.True(GameHost.Tap("TestShowInterstitial"));
            Assert.Equal(2, Data.TotalInterstitialViewedInDay);
            // Invoking onClick directly skips Button.OnPointerClick's active and interactable
            // check; the two invokes in one frame log only one finished default reward.
            int l_Mark = t.Log.Mark;
            UnityEngine.UI.Button l_RewardButton = GameHost.FindButton("TestShowRewardVideo");
            l_RewardButton.onClick.Invoke();
            l_RewardButton.onClick.Invoke();
            Assert.Single(t.Log.Since(l_Mark, "Reward Video Finished with reward, Name = Default"));
            // After a frame, a tap shows the video again, so two finished-reward lines follow the
            // mark.
            EngineHost.RunFrame();
            Assert.True(GameHost.Tap("TestShowRewardVideo"));
            Assert.Equal(2, t.Log.Since(l_Mark, "Reward Video Finished with reward").Count);
        }

        [Fact]
        public void RemoveAdsButtonReportsUnpaidAndStoresABoughtRemoval()
        {
            using TestGame t = new TestGame();
            EngineHost.RunSeconds(7);
            EventSpy l_Spy = EventSpy.Add();
            bool l_Fired = false;
            iAPManager.OnRemoveAdsPurchased += () => l_Fired = true;

            // With nothing marked bought, the store answers UserCancelled and ads stay on.
            Assert.True(GameHost.Tap("Remove Ads Button"));
            EngineHost.RunFrame();
            Assert.Equal(new[] { "PurchaseFailed:UserCancelled" }, l_Spy.Only("Purchase", "Restore"));
            Assert.False(Data.RemoveAds);

            // Once the product is marked bought, the second tap completes. The spy's entry at
            // index 1, after the failure, names the product; RemoveAds is stored, the event fires
            // and the banner is hidden.
            UnityEngine.Purchasing.StoreStandIn.MarkBought(iAPManager.k_NoAdsId);
            Assert.True(GameHost.Tap("Remove Ads Button"));
            EngineHost.RunFrame();
            Assert.Equal("PurchaseComplete:" + iAPManager.k_NoAdsId, l_Spy.Only("Purchase", "Restore")[1]);
            Assert.True(Data.RemoveAds);
            Assert.True(l_Fired);
            Assert.True(t.Log.Has("[IronSource] hideBanner"));
        }

        [Fact]
        public void ClaimedGiftRestartsTheTimerAndSchedulesThreeNotifications()
        {
            using TestGame t = new TestGame();
            // One frame enables the gift, and the tutorial is marked finished before the claim.
            EngineHost.RunFrame();
            Assert.True(GameHost.Bootstrap.Gift.IsGiftEnabled);
            Data.IsTutorialFinished = true;
            int l_Mark = t.Log.Mark;

            Assert.True(GameHost.Tap("Gift Button"));
            Assert.False(GameHost.Bootstrap.Gift.IsGiftEnabled);
            // Claiming disables the gift and sets GiftTime about an hour ahead, checked as 59 to
            // 60.01 minutes from now.
            Assert.InRange((Data.GiftTime - System.DateTime.Now).TotalMinutes, 59, 60.01);
            System.Collections.Generic.List<string> l_Set = t.Log.Since(l_Mark, "[Android] com.hippogames.simpleandroidnotifications.Controller.SetNotification(");
            Assert.Equal(3, l_Set.Count);
            Assert.Contains(", 3615000, \"It's Gift Time\", \"Time to get your gift!\"", l_Set[0]);
            Assert.Contains(", 46815000, \"Let's get to the #1 Rank!\"", l_Set[1]);
            Assert.Contains(", 176415000, \"Rank #1\"", l_Set[2]);
        }

        [Fact]
        public void LevelEventsReachAnalyticsAndAppsFlyerEveryFifthLevel()
        {
            using TestGame t = new TestGame();
            // Starting at level 4, the drag logs level_start for 4, and the win moves to level 5
            // and logs level_complete and the every-fifth-level event for 5.
            Data.CurrentLevel = 4;
            GameHost.Drag(0, -200);
            Assert.True(t.Log.Has("[Firebase Analytics] LogEvent level_start LevelId=4 CurrentScore=0 HighScore=0 CurrentLevel=4"));
            Assert.True(RunUntil(() => Data.CurrentLevel == 5, 6));
            Assert.True(t.Log.Has("[Firebase Analytics] LogEvent level_complete LevelId=5 CurrentScore=1 HighScore=1 CurrentLevel=5"));
            Assert.True(t.Log.Has("[AppsFlyer] trackRichEvent af_level_5 LevelId=5"));

            // T, continue, then T again ends the game on level 5, which is logged as level_fail.
            GameHost.Key(KeyCode.T);
            TapReady("OnGame_Continue");
            GameHost.Key(KeyCode.T);
            Assert.True(t.Log.Has("[Firebase Analytics] LogEvent level_fail LevelId=5"));
        }

        [Fact]
        public void ScreensAnimateOpenAndClosedWithTheirEventsInOrder()
        {
            using TestGame t = new TestGame();
            EventSpy l_Spy = EventSpy.Add();
            MenuScreenBase l_Screen = GameHost.Bootstrap.Screens["Screen_Debug"];
            // The tap raises OpenStart at once, and the screen cannot be used until its open
            // animation ends.
            Assert.True(GameHost.Tap("Debug Button"));
            Assert.Equal(new[] { "OpenStart:Screen_Debug" }, l_Spy.Only("Open", "Close"));
            Assert.False(l_Screen.CanvasGroup.interactable);
            // After 0.6 s the screen is fully shown: alpha 1, scale one and interactable.
            EngineHost.RunSeconds(0.6f);
            Assert.Equal(1f, l_Screen.CanvasGroup.alpha);
            Assert.Equal(Vector3.one, l_Screen.Screen.localScale);
            Assert.True(l_Screen.CanvasGroup.interactable);

            // Closing raises the close pair of events; afterwards the object is inactive and alpha
            // is back to 0.
            Click(l_Screen.CloseButton);
            EngineHost.RunSeconds(0.6f);
            Assert.Equal(new[] { "OpenStart:Screen_Debug", "OpenEnd:Screen_Debug", "CloseStart:Screen_Debug", "CloseEnd:Screen_Debug" }, l_Spy.Only("Open", "Close"));
            Assert.False(l_Screen.gameObject.activeSelf);
            Assert.Equal(0f, l_Screen.CanvasGroup.alpha);
        }

        [Fact]
        public void DebugButtonShowsItsMethodAndToggleFPSAddsThenRemovesFps()
        {
            using TestGame t = new TestGame();
            GameHost.Tap("Debug Button");
            EngineHost.RunSeconds(0.6f);
            // The button is named and labelled after the method it calls.
            UnityEngine.UI.Button l_Button = GameHost.FindButton("ToggleFPS");
            Assert.NotNull(l_Button);
            Assert.Equal("ToggleFPS", l_Button.GetComponentInChildren<UnityEngine.UI.Text>().text);

            // Taps alternate: the first adds an Fps component to the ads manager's object, and the
            // second removes it.
            Assert.True(GameHost.Tap("ToggleFPS"));
            Assert.NotNull(Global.Ads.GetComponent<Fps>());
            Assert.True(GameHost.Tap("ToggleFPS"));
            Assert.Null(Global.Ads.GetComponent<Fps>());
        }

        [Fact]
        public void MediatorReloadsTheMainSceneAndTheProjectMediatorTheBootstrap()
        {
            using TestGame t = new TestGame();
            // The old Main and life-cycle references are kept to check what gets replaced, and the
            // spy survives the load and watches the old ball.
            MainObjects l_Main = GameHost.Main;
            LifeCycleManager l_LifeCycle = LifeCycleManager.Instance;
            WinField();
            Shoot(0, -60);
            EventSpy l_Spy = EventSpy.Add();
            Object.DontDestroyOnLoad(l_Spy.gameObject);
            l_Spy.UnloadingBall = l_Main.Ball;

            // The reload runs init and the core loop again, but not the app launch; the main scene
            // is loaded again once its unload is done.
            Mediator.Instance.RestartLevel();
            // The test waits for a new Main and a ready host, then runs one more frame before
            // reading the spy's entries.
            Assert.True(RunUntil(() => GameHost.Main != l_Main && GameHost.IsReady, 2));
            EngineHost.RunFrame();
            // The unload comes before the main scene loads again.
            Assert.Equal(new[] { "Unloaded:gone", "Loaded:" + Global.Scene.MainScene }, l_Spy.Only("Unloaded", "Loaded"));
            Assert.True(l_Main.Ball == null);
            // The life-cycle manager, field 2 and the single launch survive the reload; the field
            // starts idle with three shots, and the HUD points at the new Main's refs.
            Assert.Same(l_LifeCycle, LifeCycleManager.Instance);
            Assert.Equal(2, State.FieldNumber);
            Assert.Equal(1, Data.GameLaunch);
            Assert.Single(t.Log.Lines, l => l.Contains("LogEvent app_launch"));
            Assert.Equal(eGameState.Idle, Game.GameState);
            Assert.Equal(3, State.ShotsLeft);
            Assert.Same(GameHost.Main.HUDRefs, Global.HUD.HUDRefs);

            // The project-level restart replaces the life-cycle manager as well, destroys the old
            // one and restarts play on field 1.
            new MediatorProject().RestartLevel();
            Assert.True(RunUntil(() => LifeCycleManager.Instance != l_LifeCycle && GameHost.IsReady, 2));
            Assert.True(l_LifeCycle == null);
            Assert.Equal(eGameState.Idle, Game.GameState);
            Assert.Equal(1, State.FieldNumber);
        }

        /// <summary>
        /// Reads GameData.&lt;key&gt; from the save file's JSON, or -1 when there is no save file;
        /// a missing key or a non-integer value throws from System.Text.Json.
        /// </summary>
        static int SavedInt(TestGame i_Game, string i_Key)
        {
            if (!File.Exists(i_Game.SaveFile))
                return -1;
            using System.Text.Json.JsonDocument l_Doc = System.Text.Json.JsonDocument.Parse(File.ReadAllText(i_Game.SaveFile));
            // The using declaration disposes the JsonDocument when the method returns.
            return l_Doc.RootElement.GetProperty("GameData").GetProperty(i_Key).GetInt32();
        }
    }
}
