/*
 * Keeps one StorageData object under the key "GameData" in an Easy Save file; it is loaded on
 * first access and saved on core-loop end, focus loss, pause and quit. Changes reported by the
 * data are held back: each change restarts a two-update countdown, and when it reaches zero the
 * change goes to LifeCycleManager.
 */
using Sirenix.OdinInspector;
using System.IO;
using UnityEngine;

namespace LorvaTor
{
	public class StorageManagerBase : LifeCycleAttacher, IGameLoopEvents, IStorageEvents, IInitializationEvents, ICoreLoopEvents, IUpdateEvents
	{
		private const string s_FileName = "SavedGame.es3";
		/// <summary>
		/// Static, so all instances share one file object, created on first save or load.
		/// </summary>
		private static ES3File s_file;

		private int m_OnDataValueChangedCalls;
		/// <summary>
		/// Starts at 2, so one change notification also fires two updates after startup without any
		/// change.
		/// </summary>
		private int m_DataValueChangedWaitFrames = 2;

		protected override int GetExecutionOrder() => Constants.ExecutionOrder_StorageManager;

		private StorageData m_StorageData;

		[ShowInInspector, ReadOnly]
		public StorageData StorageData
		{
			get
			{
				// The change handler is attached only here, so an object set through the setter is
				// not hooked.
				if(m_StorageData == null)
				{
					Load();
					m_StorageData.onDataValueChanged += onDataValueChanged;
				}

				return m_StorageData;
			}

			set => m_StorageData = value;
		}

		private void onDataValueChanged()
		{
			m_OnDataValueChangedCalls++;
			m_DataValueChangedWaitFrames = 2;
		}


		public virtual void OnCoreLoop_Awake() { }
		public virtual void OnCoreLoop_Start() { }

		public virtual void OnCoreLoop_End()
		{
			Save();
		}
		public virtual void OnCoreLoop_Reset() { }

		public virtual void OnUpdate_Update()
		{	
			if(m_DataValueChangedWaitFrames > 0)
			{
				// A change resets the count to 2; with no further changes the second update after
				// it reaches 0 and notifies once.
				m_DataValueChangedWaitFrames--;
				if(m_DataValueChangedWaitFrames == 0)
				{
					m_OnDataValueChangedCalls = 0;
					OnStorage_DataValueChanged();
				}
			}
		}

		void OnApplicationFocus(bool hasFocus)
		{
			if(!hasFocus)
				Save();
		}

		void OnApplicationPause(bool i_Pause)
		{
			if(i_Pause)
				Save();
		}

		private void OnApplicationQuit()
		{
			Save();
		}

		[BoxGroup("Debug"), Button]
		public void Save()
		{
			// Saves requested before LifeCycleManager exists and is initialised write nothing.
			if(LifeCycleManager.Instance == null || !LifeCycleManager.Instance.IsInit)
				return;

			if(s_file == null)
				s_file = new ES3File(s_FileName);

			s_file.Save<StorageData>("GameData", StorageData);
			// Sync commits the cached data to the file on disk.
			s_file.Sync();
		}

		[BoxGroup("Debug"), Button]
		protected void Load()
		{
			if(s_file == null)
				s_file = new ES3File(s_FileName);

			// Uses a fresh StorageData when the key is missing, for example on first launch.
			StorageData = s_file.Load<StorageData>("GameData", new StorageData());
		}

		[BoxGroup("Easy Save Shortcuts"), Button] 
		public void OpenApplicationPath()
		{
			Application.OpenURL(Application.persistentDataPath);
		}

		[BoxGroup("Easy Save Shortcuts"), Button]
		public void ClearData()
		{
			// Deletes only the file; the data in memory and the cached file object remain, so a
			// later Save writes them again.
			File.Delete(Path.Combine(Application.persistentDataPath, s_FileName));
		}

		public virtual void OnInit_AppLaunch()
		{
			// Goes through the property, so the data is loaded first if needed.
			StorageData.GameLaunch++;
		}

		public virtual void OnInit_Init() { }
		
		public virtual void OnGame_ModeSelection(eGameMode i_GameMode) { }

		public virtual void OnGame_Start() { }

        public virtual void OnGame_Reset() { }

        public virtual void OnGame_Pause() { }

		public virtual void OnGame_UnPause() { }

		public virtual void OnGame_Continue() { }

		public virtual void OnGame_OnGamePreOver() { }
		public virtual void OnGame_OnGameOver() { }

		public virtual void OnStorage_DataValueChanged()
        {
			// Reads the field rather than the property, so a notification never triggers a load.
			if(m_StorageData != null)
				OnStorage_DataValueChanged(m_StorageData);
        }

		public virtual void OnStorage_DataValueChanged(StorageData i_StorageData)
        {
			if(LifeCycleManager.Instance != null)
				LifeCycleManager.Instance.OnStorage_DataValueChanged(StorageData);
		}
	}
}
