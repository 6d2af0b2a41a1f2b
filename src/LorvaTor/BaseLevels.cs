/*
 * Keeps the current level, score and high score, storing the numbers in StorageManager.StorageData
 * and copying them into a LevelData object that is sent with level events. LevelDataBase is a
 * plain name and score holder whose integer constructors store the level id as its decimal string,
 * e.g. 3 becomes "3". LevelManagerBase clears the score on core-loop awake, end and reset, turns
 * game start into level start and game over into level fail, and broadcasts each level event
 * through LifeCycleManager.
 */
using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;

namespace LorvaTor
{
    public class LevelDataBase
    {
        public string Name;
        public int Score;
        public int HighScore;

        public LevelDataBase(string i_Name)
        {
            Name = i_Name;
        }

        public LevelDataBase(int i_LevelId)
        {
            Name = i_LevelId.ToString();
        }

        public void SetLevelId(int i_LevelId)
        {
            Name = i_LevelId.ToString();
        }
    }

    public class LevelManagerBase : LifeCycleAttacher,
                                    IGameLoopEvents,
                                    ILevelEvents,
                                    ICoreLoopEvents,
                                    IUpdateEvents,
                                    IFixedUpdateEvents
    {
        [TitleAttribute("Levels")]
        public List<Level> Levels;

        [TitleAttribute("Level Data")]
        [ReadOnly]
        [ShowInInspector]
        protected LevelData m_LevelData = new LevelData(k_DefaultNoLevelSet);

        [System.Obsolete]
        [ReadOnly]
        public int SelectedLevel;

        const string k_DefaultNoLevelSet = "Unset";
        protected override int GetExecutionOrder()
        {
            return Constants.ExecutionOrder_LevelManager;
        }

        [ReadOnly]
        [ShowInInspector]
        [TitleAttribute("Global Score")]
        [PropertyOrder(-5)]
        public int Score
        {
            get
            {
                return StorageManager.StorageData.CurrentScore;
            }
            set
            {
                StorageManager.StorageData.CurrentScore = m_LevelData.Score = value;
                if (StorageManager.StorageData.CurrentScore > HighScore)
                {
                    HighScore = Score;
                }
            }
        }

        [ReadOnly]
        [ShowInInspector]
        [PropertyOrder(-4)]
        public int HighScore
        {
            get
            {
                return StorageManager.StorageData.HighScore;
            }
            set
            {
                StorageManager.StorageData.HighScore = m_LevelData.HighScore = value;
            }
        }


        [ShowInInspector]
        [ReadOnly]
        public int CurrentLevel
        {
            get
            {
                return StorageManager.StorageData.CurrentLevel;
            }
            set
            {
                StorageManager.StorageData.CurrentLevel = value;
            }
        }

        public virtual void GlobalReset()
        {
            SelectedLevel = 0;
            GameReset();
        }

        public virtual void GameReset()
        {
            Score = 0;
        }

        public virtual void SelectLevel(int i_Level)
        {
            SelectedLevel = i_Level;

            CurrentLevel = i_Level;
        }

        public Level GetLevel()
        {
            // Uses the List indexer, so Levels must be assigned, and a CurrentLevel outside the
            // list throws ArgumentOutOfRangeException.
            return Levels[CurrentLevel];
        }

        public virtual void SetLevel(Level i_Level)
        {
            // Finds the position of i_Level with ==; a level that is not in the list gives -1,
            // which is written to both fields.
            SelectedLevel = CurrentLevel = (Levels.FindIndex(level => level == i_Level));
        }

        public virtual void CheckLevelStatus()
        {
        }

        #region Lifecycle
        /// <summary>
        /// Because Score writes to storage, resetting on awake, end and reset means a saved current
        /// score does not carry into a new loop.
        /// </summary>
        public virtual void OnCoreLoop_Awake()
        {
            GlobalReset();
        }
        public virtual void OnCoreLoop_Start()
        {

        }
        public virtual void OnCoreLoop_End()
        {
            GlobalReset();
        }
        public virtual void OnCoreLoop_Reset()
        {
            GlobalReset();
        }

        public virtual void OnUpdate_Update()
        {

        }

        public virtual void OnFixedUpdate_Update()
        {

        }

        public virtual void OnGame_ModeSelection(eGameMode i_GameMode)
        {

        }

        public virtual void OnGame_Start()
        {
            OnLevel_Start();
        }

        public virtual void OnGame_Reset()
        {
            GameReset();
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
            OnLevel_Fail();
        }

        /// <summary>
        /// Start, Complete and Fail share this pattern: a passed LevelData replaces the held one
        /// for later events too. With no argument, the held object is kept and only its id is
        /// refreshed from storage, so its Score and HighScore stay as the properties last set them.
        /// </summary>
        public virtual void OnLevel_Start(LevelData i_LevelData = null)
        {
            if (i_LevelData != null)
            {
                m_LevelData = i_LevelData;
            }
            else
            {
                m_LevelData.SetLevelId(StorageManager.StorageData.CurrentLevel);
            }

            LifeCycleManager.Instance.OnLevel_Start(m_LevelData);
        }

        public virtual void OnLevel_Complete(LevelData i_LevelData = null)
        {
            if (i_LevelData != null)
            {
                m_LevelData = i_LevelData;
            }
            else
            {
                m_LevelData.SetLevelId(StorageManager.StorageData.CurrentLevel);
            }

            LifeCycleManager.Instance.OnLevel_Complete(m_LevelData);
        }

        public virtual void OnLevel_Fail(LevelData i_LevelData = null)
        {
            if (i_LevelData != null)
            {
                m_LevelData = i_LevelData;
            }
            else
            {
                m_LevelData.SetLevelId(StorageManager.StorageData.CurrentLevel);
            }

            LifeCycleManager.Instance.OnLevel_Fail(m_LevelData);
        }

        #endregion
    }
}
