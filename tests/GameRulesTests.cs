// The rules of play the game rests on: input, shots and continues, fields, field elements, the
// camera and storage.
using System.IO;
using Example;
using LorvaTor;
using UnityEngine;
using Xunit;
using static Tests.TestGame;

namespace Tests
{
    public class GameRulesTests
    {
        #region Input

        /// <summary>
        /// The threshold for a shot lies between 24 and 26 units of downward drag: -24 leaves the
        /// game Idle with no level_start event, and -26 starts play and logs it. In both cases the
        /// green dot is hidden and m_CurrTrys stays 0.
        /// </summary>
        [Theory]
        [InlineData(-24, false)]
        [InlineData(-26, true)]
        public void DragNoLongerThanMinDistanceToShotIsNoShot(float i_DY, bool i_Shoots)
        {
            using TestGame t = new TestGame();
            GameHost.Drag(0, i_DY);
            // Idle is expected when the drag is too short to shoot, and Playing when it shoots.
            Assert.Equal(i_Shoots ? eGameState.Playing : eGameState.Idle, Game.GameState);
            Assert.Equal(i_Shoots, t.Log.Has("LogEvent level_start"));
            Assert.False(GameHost.Main.Ball.GreenDot.gameObject.activeSelf);
            Assert.Equal(0, Game.m_CurrTrys);
        }

        /// <summary>
        /// The z part of the shot reaches 30 for both drags, so z is capped there however far the
        /// pull goes. The x part takes the opposite sign to the sideways drag: a pull of +300 right
        /// gives a shot x of -18.
        /// </summary>
        [Theory]
        [InlineData(0, -300, 0, 30)]
        [InlineData(300, -400, -18, 30)]
        public void DragIsClampedAtMaxDistance(float i_DX, float i_DY, float i_ShotX, float i_ShotZ)
        {
            using TestGame t = new TestGame();
            GameHost.Drag(i_DX, i_DY);
            Vector3 l_Shot = GameHost.Main.TrajectoryDesigner.m_Direction;
            // Both parts are compared to three decimal places.
            Assert.Equal(i_ShotX, l_Shot.x, 3);
            Assert.Equal(i_ShotZ, l_Shot.z, 3);
        }

        /// <summary>
        /// An upward drag on the start position is ignored and leaves all 3 shots. After one shot
        /// through Shoot, the same upward drag does start play, so the downward-only rule holds
        /// only at the start.
        /// </summary>
        [Fact]
        public void AtTheStartPositionThePullCanOnlyGoDown()
        {
            using TestGame t = new TestGame();
            GameHost.Drag(0, 200);
            Assert.Equal(eGameState.Idle, Game.GameState);
            Assert.Equal(3, State.ShotsLeft);

            Shoot(0, -60);
            GameHost.Drag(0, 200);
            Assert.Equal(eGameState.Playing, Game.GameState);
        }

        /// <summary>
        /// The same wide drag is compared under two remote InputType values, and Curved must give
        /// more than 0.1 extra sideways speed after 0.3 seconds. The failure message carries both
        /// speeds.
        /// </summary>
        [Fact]
        public void SidewaysPullCurvesOnlyWithRemoteInputTypeCurved()
        {
            float l_Straight = SidewaysSpeedAfterAWideShot("Straight");
            float l_Curved = SidewaysSpeedAfterAWideShot("Curved");
            Assert.True(l_Curved - l_Straight > 0.1f, l_Straight + " " + l_Curved);
        }

        /// <summary>
        /// Builds a game with the given remote InputType, waits for the remote values, drags (200,
        /// -100) and runs 0.3 seconds. It returns the ball's x velocity, which is read before the
        /// using block disposes the game.
        /// </summary>
        static float SidewaysSpeedAfterAWideShot(string i_InputType)
        {
            using TestGame t = new TestGame(new { InputType = i_InputType });
            t.WaitForRemote();
            GameHost.Drag(200, -100);
            EngineHost.RunSeconds(0.3f);
            return GameHost.Main.Ball.RigidBody.velocity.x;
        }

        #endregion

        #region Shots, continues and game over

        /// <summary>
        /// With MaxContinueAmount 2, the first two T presses each lead to GamePreOver, and each is
        /// answered with a continue. The third press goes straight to GameOver because no continue
        /// is left.
        /// </summary>
        [Fact]
        public void EveryContinueUpToMaxContinuesAmountIsOffered()
        {
            using TestGame t = new TestGame(new { MaxContinueAmount = 2 });
            t.WaitForRemote();
            for (int i = 0; i < 2; i++)
            {
                GameHost.Key(KeyCode.T);
                Assert.Equal(eGameState.GamePreOver, Game.GameState);
                TapReady("OnGame_Continue");
                // Gives the game one second after the continue before the next T press.
                EngineHost.RunSeconds(1);
            }
            GameHost.Key(KeyCode.T);
            Assert.Equal(eGameState.GameOver, Game.GameState);
        }

        /// <summary>
        /// With reward videos off, no continue is offered, and the first loss goes straight to
        /// GameOver. With InterstitialGameOverCounter 2, losses 1, 2 and 3 show 0, 1 and 1
        /// interstitials, so only every second loss shows one.
        /// </summary>
        [Fact]
        public void WithoutRewardVideosEveryLossEndsTheGameAndEveryNthShowsAnInterstitial()
        {
            using TestGame t = new TestGame(new { IsRewardVideosActive = false, InterstitialGameOverCounter = 2 });
            t.WaitForRemote();
            EngineHost.RunSeconds(2);
            GameHost.Key(KeyCode.T);
            Assert.Equal(eGameState.GameOver, Game.GameState);
            Assert.False(t.Log.Has("[IronSource] showInterstitial"));
            GameHost.Key(KeyCode.T);
            // SessionAttempts counts the losses so far in this session.
            Assert.Equal(2, Data.SessionAttempts);
            Assert.Single(t.Log.Lines, l => l.StartsWith("[IronSource] showInterstitial"));
            GameHost.Key(KeyCode.T);
            Assert.Single(t.Log.Lines, l => l.StartsWith("[IronSource] showInterstitial"));
            Assert.Equal(3, Data.TotalSessionAttempts);
        }

        /// <summary>
        /// StepField with E twice reaches a field where a (100, -150) drag lands the ball in water.
        /// The splash must start within 2 seconds and play must return to Idle within 3.
        /// </summary>
        [Fact]
        public void FallingOffTheFieldReturnsTheBallAndCountsTheShot()
        {
            using TestGame t = new TestGame();
            StepField(KeyCode.E, 2);
            GameHost.Drag(100, -150);
            Assert.True(RunUntil(() => Game.Refs.WaterSplash.isPlaying, 2));
            Assert.True(RunUntil(() => Game.GameState == eGameState.Idle, 3));
            // The ball is back at the origin within 0.01, and the shot still counts, taking
            // ShotsLeft from 3 to 2.
            Assert.True(Vector3.Distance(Vector3.zero, State.BallPosition) < 0.01f);
            Assert.Equal(2, State.ShotsLeft);
            CameraManager l_Camera = GameHost.Main.CameraManager;
            // The camera returns to its last data, and the rig stands at that data's final
            // position.
            Assert.Equal(l_Camera.LastCameraData, l_Camera.CurrCameraData);
            Assert.True(Vector3.Distance(l_Camera.LastCameraData.FinalPos, l_Camera.CameraRig.position) < 0.01f);
        }

        #endregion

        #region Fields

        /// <summary>
        /// "1,2,4,3" is taken, so the third field is Field 4. Each rejected order logs its reason,
        /// and play keeps the default order, so the third field is Field 3. "1,2,4,3" is valid
        /// while the five-entry list is rejected for its count, so the game has four fields.
        /// "1,2,3,3" lacks 4, hence "- 4".
        /// </summary>
        [Theory]
        [InlineData("1,2,4,3", null, "Field 4 Mechanics")]
        [InlineData("1,x,3,4", "Can't parse current entry", "Field 3 Hazards")]
        [InlineData("1,2,3,5", "Entry is greater than the field count", "Field 3 Hazards")]
        [InlineData("1,2,3,3", "Level not available on the list - 4", "Field 3 Hazards")]
        [InlineData("3,4,1,2", "Next level is the same as current one.", "Field 3 Hazards")]
        [InlineData("1,2,3,4,4", "Entry list count is different from the Fields amount", "Field 3 Hazards")]
        public void RemoteLevelsOrderIsTakenOnlyWhenValid(string i_Order, string i_Rejection, string i_ThirdField)
        {
            using TestGame t = new TestGame(new { LevelsOrder = i_Order });
            t.WaitForRemote();
            WinField();
            // A null rejection means no rejection may be logged; otherwise the message must end
            // with that exact reason.
            if (i_Rejection == null)
                Assert.False(t.Log.Has("Can't Update Field Order"));
            else
                Assert.True(t.Log.Has("Can't Update Field Order - " + i_Rejection));
            WinField();
            Assert.Equal(i_ThirdField, State.FieldName);
        }

        /// <summary>
        /// With BonusFieldEveryXWins 2, the first win leads to a normal field and the second to the
        /// bonus field with score 2. Using up the bonus field's 3 shots counts as a win: score 3,
        /// then Field 3.
        /// </summary>
        [Fact]
        public void BonusFieldComesEveryXWinsAndRunningOutOfShotsThereWins()
        {
            using TestGame t = new TestGame(new { BonusFieldEveryXWins = 2 });
            t.WaitForRemote();
            WinField();
            Assert.False(State.IsBonusField);
            WinField();
            Assert.True(State.IsBonusField);
            Assert.Equal("Field Bonus", State.FieldName);
            Assert.Equal(2, State.Score);

            // Keeps the diamond screen from opening between the bonus shots.
            Data.NeverShowDiamondScreen = true;
            for (int i = 0; i < 3; i++)
            {
                // A -30 pull is just past the shot threshold. Each shot gets up to 8 seconds to
                // end before the next drag.
                GameHost.Drag(0, -30);
                Assert.True(RunUntil(() => Game.GameState != eGameState.Playing, 8));
            }
            Assert.True(RunUntil(() => !State.IsBonusField && Game.GameState == eGameState.Idle, 3));
            Assert.Equal(3, State.Score);
            Assert.Equal("Field 3 Hazards", State.FieldName);
        }

        /// <summary>
        /// With the flag set, a win moves on to field 2 and no diamond screen opens. With the flag
        /// cleared, the win on field 2 opens the screen within 6 seconds.
        /// </summary>
        [Fact]
        public void WithDiamondsLeftTheDiamondScreenOpensUnlessNeverToBeShown()
        {
            using TestGame t = new TestGame();
            Data.NeverShowDiamondScreen = true;
            WinField();
            Assert.Equal(2, State.FieldNumber);
            Assert.DoesNotContain("Screen_GetTheDiamond", State.OpenScreens);

            Data.NeverShowDiamondScreen = false;
            GameHost.Drag(0, -200);
            Assert.True(RunUntil(() => State.OpenScreens.Contains("Screen_GetTheDiamond"), 6));
            // While the screen is open, the ball is inactive near (2, 3) in x and z, and the score
            // is still 1. The win is counted only after Continue, which raises the score to 2 on
            // field 3.
            Assert.False(State.BallActive);
            Assert.Equal(2f, State.BallPosition.x, 1);
            Assert.Equal(3f, State.BallPosition.z, 1);
            Assert.Equal(1, State.Score);

            TapReady("Continue Button");
            Assert.True(RunUntil(() => State.FieldNumber == 3 && Game.GameState == eGameState.Idle, 3));
            Assert.Equal(2, State.Score);
        }

        #endregion

        #region Field elements and camera

        /// <summary>
        /// A (200, -100) drag sends the ball left at once (x below -1). The cushion must turn it to
        /// the right (x above 0.5) within 2 seconds and play its particles.
        /// </summary>
        [Fact]
        public void CushionSendsTheBallBack()
        {
            using TestGame t = new TestGame();
            GameHost.Drag(200, -100);
            Assert.True(GameHost.Main.Ball.RigidBody.velocity.x < -1);
            Assert.True(RunUntil(() => GameHost.Main.Ball.RigidBody.velocity.x > 0.5f, 2));
            Assert.True(GameHost.Main.Ball.CushionParticles.isPlaying);
        }

        /// <summary>
        /// The first drag gives the plain forward speed. After 6 seconds the test steps two fields
        /// on, and the same drag must give 1.5 times that speed, to one decimal.
        /// </summary>
        [Fact]
        public void PowerMultiplierPadAheadMultipliesTheShot()
        {
            using TestGame t = new TestGame();
            GameHost.Drag(0, -100);
            float l_Plain = GameHost.Main.Ball.RigidBody.velocity.z;
            EngineHost.RunSeconds(6);
            StepField(KeyCode.E, 2);
            GameHost.Drag(0, -100);
            Assert.Equal(1.5f * l_Plain, GameHost.Main.Ball.RigidBody.velocity.z, 1);
        }

        /// <summary>
        /// On the third field along, the magnet holds the ball kinematic within 0.25 of (1, 0,
        /// 2.2). ShotsLeft going from 3 to 2 shows that the held ball ends the shot.
        /// </summary>
        [Fact]
        public void MagnetPullsAndHoldsTheBallAndTheShotEnds()
        {
            using TestGame t = new TestGame();
            StepField(KeyCode.E, 3);
            Shoot(-80, -200);
            Assert.True(GameHost.Main.Ball.RigidBody.isKinematic);
            Assert.True(Vector3.Distance(State.BallPosition, new Vector3(1, 0, 2.2f)) < 0.25f, State.BallPosition.ToString());
            Assert.Equal(2, State.ShotsLeft);
        }

        /// <summary>
        /// On the next field, a -200 drag meets the trigger, which must set ManualSet camera data
        /// with final position (1, 0, 1.6) and turn to the ball within 2 seconds. The turn must end
        /// within 2.1 seconds more.
        /// </summary>
        [Fact]
        public void CameraTriggerRetargetsTheCameraAndTurnsItToTheBallForAWhile()
        {
            using TestGame t = new TestGame();
            StepField(KeyCode.E);
            CameraManager l_Camera = GameHost.Main.CameraManager;
            GameHost.Drag(0, -200);
            Assert.True(RunUntil(() => l_Camera.FocusBall, 2));
            Assert.Equal(CameraState.ManualSet, l_Camera.CurrCameraData.CameraState);
            Assert.Equal(new Vector3(1, 0, 1.6f), l_Camera.CurrCameraData.FinalPos);
            Assert.True(RunUntil(() => !l_Camera.FocusBall, 2.1f));
        }

        #endregion

        #region Storage

        /// <summary>
        /// Pause, focus loss and a level restart (the loop end) must write a save file containing
        /// "Diamonds": 7. Resume and focus gained must leave no such file.
        /// </summary>
        [Theory]
        [InlineData("pause", true)]
        [InlineData("focus loss", true)]
        [InlineData("loop end", true)]
        [InlineData("resume", false)]
        [InlineData("focus", false)]
        public void StorageIsSavedAtLoopEndPauseAndFocusLoss(string i_Event, bool i_Saves)
        {
            using TestGame t = new TestGame();
            Data.Diamonds = 7;
            EngineHost.RunFrame();
            // Changing the value and running a frame must not write the file yet.
            Assert.False(File.Exists(t.SaveFile));
            switch (i_Event)
            {
                case "pause": EngineHost.SetApplicationPause(true); break;
                case "resume": EngineHost.SetApplicationPause(false); break;
                case "focus loss": EngineHost.SetApplicationFocus(false); break;
                case "focus": EngineHost.SetApplicationFocus(true); break;
                case "loop end": Mediator.Instance.RestartLevel(); EngineHost.RunSeconds(0.1f); break;
            }
            Assert.Equal(i_Saves, File.Exists(t.SaveFile) && File.ReadAllText(t.SaveFile).Contains("\"Diamonds\": 7"));
        }

        /// <summary>
        /// The 4 set before two frames never shows, so the 5 set after the first frame must have
        /// restarted the wait. The HUD shows 5 only on the second frame after that last change.
        /// </summary>
        [Fact]
        public void StorageChangeReachesTheHUDTwoFramesAfterTheLastChange()
        {
            using TestGame t = new TestGame();
            // Lets the game start up, so the HUD begins from its initial 0.
            EngineHost.RunSeconds(0.1f);
            Data.Diamonds = 4;
            EngineHost.RunFrame();
            Data.Diamonds = 5;
            EngineHost.RunFrame();
            Assert.Equal("0", Global.HUD.HUDRefs.DiamondsText.text);
            EngineHost.RunFrame();
            Assert.Equal("5", Global.HUD.HUDRefs.DiamondsText.text);
        }

        #endregion
    }
}
