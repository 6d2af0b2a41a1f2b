// The editor tools on GameSettings, ManagerLocal<T> and the library pieces, each
// started by a short call as its user would make it.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using Assets.SimpleAndroidNotifications;
using LorvaTor;
using ProGrids;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>A bool variable asset whose serialized default is true.</summary>
    public class FlagVariable : GenericVariable<bool>
    {
        /// <summary>
        /// Sets the default true, so the test can see the default both right after creation and
        /// after the reset on destroy.
        /// </summary>
        public FlagVariable() { DefaultValue = true; }
    }

    /// <summary>
    /// Each test starts from a reset engine with a fresh LogCapture, and Dispose undoes both. xUnit
    /// builds a new instance for each test.
    /// </summary>
    public class LibraryTests : IDisposable
    {
        readonly LogCapture m_Log;

        public LibraryTests()
        {
            EngineHost.Reset();
            m_Log = new LogCapture();
        }

        public void Dispose()
        {
            m_Log.Dispose();
            EngineHost.Reset();
        }

        /// <summary>
        /// Works on a copy of the repository manifest in a temporary folder, since the tools use
        /// Constants.k_AndroidManifestPath relative to the current directory. One settings object
        /// writes the package, the AppLovin key and the AdMob id. A second, fresh object reads them
        /// back, which shows they went through the file.
        /// </summary>
        [Fact]
        public void EditorToolsReadAndWriteTheManifestAndOpenTheStore()
        {
            // The Guid in "N" form gives each run its own folder name.
            string l_Dir = Path.Combine(Path.GetTempPath(), "golf-manifest-" + Guid.NewGuid().ToString("N"));
            string l_Manifest = Path.Combine(l_Dir, Constants.k_AndroidManifestPath);
            Directory.CreateDirectory(Path.GetDirectoryName(l_Manifest));
            File.Copy(Path.Combine(RepoRoot(), Constants.k_AndroidManifestPath), l_Manifest);
            // The old directory is restored and the temporary folder deleted in finally, even when
            // an assertion fails.
            string l_Old = Directory.GetCurrentDirectory();
            try
            {
                Directory.SetCurrentDirectory(l_Dir);
                GameSettings l_Settings = ScriptableObject.CreateInstance<GameSettings>();
                l_Settings.General.BundleIdentifier = "com.tests.golf";
                l_Settings.General.UpdatePackageInManifest();
                l_Settings.AdsMediation.AppLovinSDKKey = "sdk-key-1";
                l_Settings.AdsMediation.SetAppLovinSDKKeyOnManifest();
                l_Settings.AdsMediation.AdMobAppId = "ca-app-pub-1~2";
                l_Settings.AdsMediation.SetAdMobAppIdOnManifest();

                XmlDocument l_Xml = new XmlDocument();
                l_Xml.Load(l_Manifest);
                Assert.Equal("com.tests.golf", l_Xml.DocumentElement.GetAttribute("package"));

                GameSettings l_Other = ScriptableObject.CreateInstance<GameSettings>();
                // l_Other has no keys of its own, so the values it reads can only come from the
                // manifest.
                l_Other.AdsMediation.FetchAppLovinSDKKeyFromManifest();
                l_Other.AdsMediation.FetchAdMobAppIdOnManifest();
                Assert.Equal("sdk-key-1", l_Other.AdsMediation.AppLovinSDKKey);
                Assert.Equal("ca-app-pub-1~2", l_Other.AdsMediation.AdMobAppId);

                l_Settings.About.GooglePlayId = "com.tests.golf";
                // Opening the store must log the Play Store URL built from GooglePlayId.
                l_Settings.About.OpenAppStoreURL();
                Assert.True(m_Log.Has("[Application] OpenURL https://play.google.com/store/apps/details?id=com.tests.golf"));

                // With the manifest gone, the fetch must set the key to "" instead of keeping
                // "sdk-key-1" and must log the missing path.
                File.Delete(l_Manifest);
                l_Other.AdsMediation.FetchAppLovinSDKKeyFromManifest();
                Assert.Equal("", l_Other.AdsMediation.AppLovinSDKKey);
                Assert.True(m_Log.Has("Utils: no Android manifest at " + Constants.k_AndroidManifestPath));
            }
            finally
            {
                Directory.SetCurrentDirectory(l_Old);
                Directory.Delete(l_Dir, true);
            }
        }

        /// <summary>
        /// Before anything is registered, Instance is null and an error is logged. After the asset
        /// is registered under LocalManagers, the same object is returned.
        /// </summary>
        [Fact]
        public void ManagerLocalAnswersTheRegisteredAssetElseNullAndAnError()
        {
            Assert.Null(ManagerLocal<GameManagerLocal>.Instance);
            Assert.True(m_Log.Has("ManagerLocal: GameManagerLocal instance is NULL"));

            GameManagerLocal l_Asset = ScriptableObject.CreateInstance<GameManagerLocal>();
            EngineHost.RegisterResource("LocalManagers/GameManagerLocal", l_Asset);
            Assert.Same(l_Asset, ManagerLocal<GameManagerLocal>.Instance);
        }

        /// <summary>
        /// Both the Value setter and SetValue notify, even when the value does not change, so false
        /// is recorded twice. Destroying the asset and running a frame resets it to its default
        /// true and notifies again.
        /// </summary>
        [Fact]
        public void GenericVariableCallsBackOnEverySetAndResetsToItsDefault()
        {
            FlagVariable l_Flag = ScriptableObject.CreateInstance<FlagVariable>();
            Assert.True(l_Flag.Value);

            List<bool> l_Seen = new List<bool>();
            l_Flag.OnValueChanged += l_Seen.Add;
            l_Flag.Value = false;
            l_Flag.SetValue(false);
            Assert.Equal(new[] { false, false }, l_Seen);

            UnityEngine.Object.Destroy(l_Flag);
            EngineHost.RunFrame();
            Assert.Equal(new[] { false, false, true }, l_Seen);
        }

        /// <summary>
        /// OnBeforeSerialize snapshots the entries. The changes made afterwards are dropped by
        /// OnAfterDeserialize, so only None remains, holding the same list instance. An emptied
        /// dictionary must round-trip to empty.
        /// </summary>
        [Fact]
        public void SerializedDictionaryRoundTripsThroughItsList()
        {
            DictionaryPoolTypeListGameObject l_Pool = new DictionaryPoolTypeListGameObject();
            List<GameObject> l_Objects = new List<GameObject> { new GameObject("Pooled") };
            l_Pool[ePoolType.None] = l_Objects;
            ISerializationCallbackReceiver l_Receiver = l_Pool;

            l_Receiver.OnBeforeSerialize();
            l_Pool.Remove(ePoolType.None);
            l_Pool[(ePoolType)1] = new List<GameObject>();
            l_Receiver.OnAfterDeserialize();
            Assert.Equal(new[] { ePoolType.None }, l_Pool.Keys);
            Assert.Same(l_Objects, l_Pool[ePoolType.None]);

            l_Pool.Clear();
            l_Receiver.OnBeforeSerialize();
            l_Receiver.OnAfterDeserialize();
            Assert.Empty(l_Pool);
        }

        /// <summary>
        /// For (2, 3, 4), AxisMask keeps only the chosen axis and InverseAxisMask zeroes only that
        /// axis. With Axis.None, both return the whole vector.
        /// </summary>
        [Theory]
        [InlineData(Axis.X, 2, 0, 0, 0, 3, 4)]
        [InlineData(Axis.Y, 0, 3, 0, 2, 0, 4)]
        [InlineData(Axis.Z, 0, 0, 4, 2, 3, 0)]
        [InlineData(Axis.None, 2, 3, 4, 2, 3, 4)]
        public void AxisMasksKeepOrDropTheChosenAxis(Axis i_Axis, float x, float y, float z, float ix, float iy, float iz)
        {
            Vector3 v = new Vector3(2, 3, 4);
            Assert.Equal(new Vector3(x, y, z), pg_Enum.AxisMask(v, i_Axis));
            Assert.Equal(new Vector3(ix, iy, iz), pg_Enum.InverseAxisMask(v, i_Axis));
        }

        /// <summary>
        /// Adding a callback with no action, or to no button, must not throw, and a click runs the
        /// set action once. Invoke must accept a null callback or one with no action, so only the
        /// direct invoke raises the count to 2.
        /// </summary>
        [Fact]
        public void ButtonCallbackAddsAndInvokesOnlyASetAction()
        {
            Button l_Button = new GameObject("Button", typeof(RectTransform)).AddComponent<Button>();
            int l_Calls = 0;
            ButtonCallback l_Callback = new ButtonCallback(() => l_Calls++);
            ButtonCallback.AddCallback(l_Button, l_Callback);
            ButtonCallback.AddCallback(l_Button, new ButtonCallback(null));
            ButtonCallback.AddCallback(null, l_Callback);
            l_Button.onClick.Invoke();
            Assert.Equal(1, l_Calls);

            ButtonCallback.Invoke(l_Callback);
            ButtonCallback.Invoke(null);
            ButtonCallback.Invoke(new ButtonCallback(null));
            Assert.Equal(2, l_Calls);
        }

        [Fact]
        public void ImageToggleShowsOneOfItsImages()
        {
            ImageToggle l_Toggle = new GameObject("Toggle").AddComponent<ImageToggle>();
            l_Toggle.OnImage = new GameObject("On", typeof(RectTransform)).AddComponent<Image>();
            l_Toggle.OffImage = new GameObject("Off", typeof(RectTransform)).AddComponent<Image>();

            // The first Toggle shows the On image, so the toggle starts off. Set(true) shows the
            // On image directly.
            l_Toggle.Toggle();
            Assert.True(l_Toggle.OnImage.gameObject.activeSelf);
            Assert.False(l_Toggle.OffImage.gameObject.activeSelf);
            l_Toggle.Toggle();
            Assert.False(l_Toggle.OnImage.gameObject.activeSelf);
            Assert.True(l_Toggle.OffImage.gameObject.activeSelf);
            l_Toggle.Set(true);
            Assert.True(l_Toggle.OnImage.gameObject.activeSelf);
        }

        /// <summary>
        /// An int 5 is stored as a long. Each new typed value clears the previous one: the string
        /// clears the long to 0, and the double clears the string to "".
        /// </summary>
        [Fact]
        public void KvHoldsOneTypedValueAtATime()
        {
            kv l_Kv = Utils.kv("Score", 5);
            Assert.Equal(("Score", true, 5L, false, false), (l_Kv.key, l_Kv.IsLong, l_Kv.valueLong, l_Kv.IsString, l_Kv.IsDouble));
            l_Kv.SetValueString("five");
            Assert.Equal((true, "five", false, 0L), (l_Kv.IsString, l_Kv.valueString, l_Kv.IsLong, l_Kv.valueLong));
            l_Kv.SetValueDouble(2.5);
            Assert.Equal((true, 2.5, false, ""), (l_Kv.IsDouble, l_Kv.valueDouble, l_Kv.IsString, l_Kv.valueString));
        }

        [Fact]
        public void DoOnMainThreadRunsTasksQueuedFromOtherThreadsInOrderOnItsUpdate()
        {
            new GameObject("Main Thread").AddComponent<DoOnMainThread>();
            List<string> l_Ran = new List<string>();
            int l_MainThread = Environment.CurrentManagedThreadId;
            Thread l_Other = new Thread(() =>
            {
                for (int i = 0; i < 3; i++)
                {
                    // Copies i so each queued action keeps its own index.
                    int n = i;
                    DoOnMainThread.QueueOnMainThread(() => l_Ran.Add(n + "@" + (Environment.CurrentManagedThreadId == l_MainThread)));
                }
            });
            l_Other.Start();
            l_Other.Join();
            // Queueing alone runs nothing, even after the other thread has finished.
            Assert.Empty(l_Ran);

            // One frame runs all three actions in queue order on the test thread.
            EngineHost.RunFrame();
            Assert.Equal(new[] { "0@True", "1@True", "2@True" }, l_Ran);
        }

        [Fact]
        public void LoggerLogsWhenItsCallIsCompiledIn()
        {
            // DebugLog is reached through reflection instead of a direct call and must still write
            // its message.
            typeof(Logger).GetMethod(nameof(Logger.DebugLog)).Invoke(null, new object[] { "log when enabled" });
            Assert.True(m_Log.Has("log when enabled"));
        }

        /// <summary>
        /// GetFacebookVersion is started, then frames run with 5 ms sleeps for up to 20 seconds
        /// until a "Cannot connect" or "timeout" line appears. 0.1 seconds more gives any late
        /// callback time to run, and the version must still be null.
        /// </summary>
        [Fact]
        public void FacebookVersionRequestToAnUnreachableHostLogsTheErrorAndNeverCallsBack()
        {
            WWWHelper l_Helper = new GameObject("WWW").AddComponent<WWWHelper>();
            string l_Version = null;
            l_Helper.GetFacebookVersion(v => l_Version = v);

            Stopwatch l_Clock = Stopwatch.StartNew();
            while (!m_Log.Lines.Any(l => l.Contains("Cannot connect") || l.Contains("timeout")) && l_Clock.Elapsed < TimeSpan.FromSeconds(20))
            {
                EngineHost.RunFrame();
                Thread.Sleep(5);
            }
            EngineHost.RunSeconds(0.1f);
            Assert.True(m_Log.Lines.Any(l => l.Contains("Cannot connect") || l.Contains("timeout")), "no error logged");
            Assert.Null(l_Version);
        }

        [Fact]
        public void AndroidNotificationPacksTheColourAndNamesTheIcon()
        {
            NotificationAndroid l_Android = new NotificationAndroid();
            // A delay of 2 appears as 120000 in the logged call. The colour (255, 128, 0, 10)
            // becomes 255·65536 + 128·256 + 0 = 16744448, so alpha is dropped. Body is passed
            // twice, and Bell names the icon "anp_bell".
            int l_Id = l_Android.Schedule(2, "Title", "Body", new Color32(255, 128, 0, 10), "big", NotificationIcon.Bell);
            string l_Call = Assert.Single(m_Log.Lines, l => l.Contains("Controller.SetNotification("));
            Assert.Equal("[Android] com.hippogames.simpleandroidnotifications.Controller.SetNotification(" + l_Id
                + ", 120000, \"Title\", \"Body\", \"Body\", 1, 1, 1, \"big\", \"anp_bell\", 16744448, \"com.unity3d.player.UnityPlayerActivity\")", l_Call);

            // The iOS and generic platform schedulers must log no further SetNotification call.
            new NotificationIOS().Schedule(2, "Title", "Body", Color.blue);
            new NotificationPlatform().Schedule(2, "Title", "Body", Color.blue);
            Assert.Single(m_Log.Lines, l => l.Contains("SetNotification"));
        }

        /// <summary>
        /// Walks up from the test binaries' folder to the first folder holding Game.sln. If no
        /// folder holds it, GetDirectoryName reaches null at the root and Path.Combine throws.
        /// </summary>
        static string RepoRoot()
        {
            string l_Dir = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(l_Dir, "Game.sln")))
                l_Dir = Path.GetDirectoryName(l_Dir);
            return l_Dir;
        }
    }
}
