/*
 * Runs the rules of a round: PlayBall starts a shot from Idle, and BallStopped counts the try.
 * BallStopped then readies another shot, ends a bonus field, or goes to game over. The navigation
 * methods change CurrFieldNum and Score and then call RestartGame. Tries are counted as m_CurrTrys
 * against MaxTrys, whose starting value is saved at app launch and put back on every restart and
 * level completion. Refs is read throughout, so GameManagerRefs must have registered itself before
 * any of this runs.
 */
using LorvaTor;
using Sirenix.OdinInspector;
using UnityEngine;

public class GameManager : GameManagerBase
{
    [ShowInInspector, ReadOnly, Header("Local")]
    private int m_currFieldNum;
    public int CurrFieldNum { get => m_currFieldNum; set => m_currFieldNum = value; }

    public int MaxTrys = 3;
    /// <summary>
    /// Starting MaxTrys, saved at app launch. Continue raises MaxTrys, and InitBeforeAll and
    /// OnLevel_Complete restore it from here.
    /// </summary>
    private int m_OriginalMaxTrys = 0;
    [ReadOnly]
    public int m_CurrTrys = 0;
    public int TrysToAddAfterContinue = 5;
    [ReadOnly]
    public bool PickedAllDiamonds { get { if (DiamondsPicked >= Refs.FieldSwitch.CurrField.DiamondsAmount) return true; return false; } }

    [ReadOnly]
    public bool StartWithMenu = true;

    [ReadOnly]
    public bool UsedDebug = false;

    [ReadOnly]
    public int DiamondsPicked = 0;
    [ReadOnly]
    private int m_CurrRestartsUntilHighscoreScreen = 0;



    [Header("Tutorial")]
    public int LevelToShowTutorial1 = 4;
    public int LevelToShowTutorial2 = 5;

    [ReadOnly]
    public Vector3 m_TrajectoryOriginalScale;



    [ReadOnly] public GameManagerRefs Refs = null;

    public override void OnInit_AppLaunch()
    {
        base.OnInit_AppLaunch();
        m_OriginalMaxTrys = MaxTrys;
    }

    public override void OnCoreLoop_Awake()
    {
        base.OnCoreLoop_Awake();

        m_TrajectoryOriginalScale = Refs.TrajectoryBG.transform.localScale;

        if (RemoteSettingsManager.FirebaseRemoteConfig.ShowAfterGameLaunch && LevelManager.HighScore > 0)
        {
            MenuManager.OpenMenuScreen("Screen_ContinueFromHighestLevel");
        }

        InitBeforeAll();


        InitAfterAll();
    }

    private void InitBeforeAll()
    {
        m_CurrTrys = 0;
        MaxTrys = m_OriginalMaxTrys;
    }

    private void InitAfterAll()
    {
        if (m_CurrRestartsUntilHighscoreScreen >= RemoteSettingsManager.FirebaseRemoteConfig.RestartsUntilHighScoreScreen)
        {
            m_CurrRestartsUntilHighscoreScreen = 0;
            MenuManager.OpenMenuScreen("Screen_ContinueFromHighestLevel");
        }
    }

    public void CheckForTutorial()
    {
        if (StorageManager.StorageData.HasSeenTutorial) return;

        // Tutorial 1 needs the side view on its level and tutorial 2 the top view on its level.
        // Only tutorial 2 marks the tutorial as seen, and a player already past that level is
        // marked seen without being shown either one.
        if (m_currFieldNum == LevelToShowTutorial1 && !Refs.CameraManager.IsTopView)
        {
            HUDManager.SetTutorial(true, 0);
        }
        else if (m_currFieldNum == LevelToShowTutorial2 && Refs.CameraManager.IsTopView)
        {
            HUDManager.SetTutorial(true, 1);
            // Set after SetTutorial, because that call returns early once the tutorial is marked
            // seen.
            StorageManager.StorageData.HasSeenTutorial = true;
        }
        else if(m_currFieldNum > LevelToShowTutorial2 && !StorageManager.StorageData.HasSeenTutorial)
        {
            StorageManager.StorageData.HasSeenTutorial = true;
        }
    }


    public void PlayBall()
    {
        if (GameState != eGameState.Idle) return;

        // Only the first shot of a round, before any try is counted, raises the game start event.
        if (m_CurrTrys == 0)
        {
            OnGame_Start();
        }

        GameManager.Refs.Ball.PlayBall();
        // Hidden before the state leaves Idle. HideTrajectoryBG only acts while the ball sits at
        // its start position.
        HUDManager.HideTrajectoryBG();
        GameState = eGameState.Playing;
        Refs.TrajectoryDesigner.HideDots();
    }

    public override void OnGame_Continue()
    {
        base.OnGame_Continue();

        // Grants the new tries: with all 3 of MaxTrys used, m_CurrTrys becomes 3 and MaxTrys
        // becomes 8, so five ball icons show again.
        m_CurrTrys = MaxTrys;
        MaxTrys += TrysToAddAfterContinue;

        HUDManager.ShowBalls(MaxTrys - m_CurrTrys, true, false);

        ReadyForAnotherShot();
    }


    public void LevelComplete()
    {
        // The level ends at once when every diamond was picked or the player turned the diamond
        // screen off; otherwise that screen opens first.
        if (PickedAllDiamonds || StorageManager.StorageData.NeverShowDiamondScreen) LevelManager.LevelComplete();
        else MenuManager.OpenMenuScreen("Screen_GetTheDiamond");
    }

    public override void OnLevel_Complete(LevelData i_LevelData)
    {
        base.OnLevel_Complete(i_LevelData);
        m_CurrTrys = 0;
        MaxTrys = m_OriginalMaxTrys;
        Refs.LevelCompleteParticles.Play();
        DiamondsPicked = 0;
    }


    public override void RestartGame()
    {
        // A restart with a nonzero score, or after debug use, is not counted, and it clears the
        // debug flag instead.
        if (LevelManager.Score == 0 && !UsedDebug) m_CurrRestartsUntilHighscoreScreen++;
        else UsedDebug = false;

        // Tries are reset before the base restart, and the highscore-screen check runs after it.
        InitBeforeAll();
        base.RestartGame();
        InitAfterAll();

        if (StartWithMenu) MenuManager.OpenMenuScreen("Screen_Welcome");

        CheckForTutorial();

        Refs.CameraManager.SetTopCamera(Refs.FieldSwitch.CurrField);
    }
    public void FieldsSwitched()
    {
        Refs.Ball.OnReset(true);
        HUDManager.ShowTrajectoryBG();
        Refs.TrajectoryDesigner.OnReset();
        GameState = eGameState.Idle;
        HUDManager.ResetHUDBall();
    }

    public void BallStopped()
    {
        m_CurrTrys++;
        // Hides the icon at index MaxTrys - m_CurrTrys: with MaxTrys 3, the first stop hides icon
        // 2 and the third hides icon 0.
        HUDManager.ShowBall(MaxTrys - m_CurrTrys, false, false);

        if (m_CurrTrys >= MaxTrys)
        {
            // On a bonus field, running out of tries completes the level instead of ending the
            // round.
            if (!Refs.FieldSwitch.m_IsBonusField)
            {
                OnGame_OnGameOver();
                return;
            }
            else
                Refs.Ball.LevelComplete();
        }
        else
        {
            ReadyForAnotherShot();
        }
    }

    private void ReadyForAnotherShot()
    {
        GameState = eGameState.Idle;
        Refs.Ball.OnReset(false);
        // The trajectory designer moves to the reset ball so the next aim starts from it.
        Refs.TrajectoryDesigner.transform.position = Refs.Ball.transform.position;
        InputManager.UpdateBallPos();
    }



    public override void OnGame_OnGameOver()
    {
        // A continue is offered only while continues remain and reward videos are enabled
        // remotely. Otherwise the attempt is counted, the state becomes GameOver and the game-over
        // screen opens after a possible interstitial.
        if(CurrContinuesAmount < MaxContinuesAmount && RemoteSettingsManager.FirebaseRemoteConfig.IsRewardVideosActive)
        {
            OnGame_OnGamePreOver();
        }
        else
        {
            StorageManager.StorageData.SessionAttempts++;
            StorageManager.StorageData.TotalSessionAttempts++;
            GameState = eGameState.GameOver;
            LifeCycleManager.Instance.OnGame_OnGameOver();
            TryShowInterstitial();
            MenuManager.OpenMenuScreen("Screen_GameOver");
        }
    }

    public void SetNextGame(bool i_IncreaseCurrentLevel = false)
    {
        CurrFieldNum++;
        StartWithMenu = false;
        LevelManager.Score++;
        RestartGame();
    }
    public void SetPreviousGame()
    {
        CurrFieldNum--;
        StartWithMenu = false;
        LevelManager.Score--;
        RestartGame();
    }

    public void GameOver()
    {
        CurrFieldNum = 0;
        StartWithMenu = true;
        LevelManager.Score = 0;
        RestartGame();
    }

    public void ContinueFromHighScore()
    {
        LevelManager.Score = LevelManager.HighScore;
        // Field index from the restored score: with 5 fields and a high score of 7, (7 + 1) % 5 -
        // 1 gives 2.
        CurrFieldNum = (LevelManager.Score + 1) % Refs.FieldSwitch.Fields.Count - 1;
        StartWithMenu = false;
        RestartGame();
    }
}
