// The rules of the services the game joins: remote settings, ads, the purchase, the gift and its
// notifications.
using System.Linq;
using Example;
using LorvaTor;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using static Tests.TestGame;

namespace Tests
{
    /// <summary>
    /// Each test starts a fresh TestGame, optionally with an anonymous object serialized as its
    /// remote-config file. It then advances engine frames and checks the captured log lines, the
    /// EventSpy calls and the stored data. The static Game, Global and Data helpers reach straight
    /// into the running game's managers and save data. Ad tests first wait for the Firebase update
    /// and two more seconds, so that ad initialization and loading have followed the remote
    /// switches. Tests run one at a time because they all share the single engine host.
    /// </summary>
    public class ServicesTests
    {
        #region Remote settings

        [Fact]
        public void WithoutARemoteFileTheTimeoutPathKeepsTheDefaults()
        {
            using TestGame t = new TestGame();
            // The spy is added before any frame runs, so it catches the remote-settings and
            // Firebase callbacks fired during startup.
            EventSpy l_Spy = EventSpy.Add();
            EngineHost.RunSeconds(4);
            // Sorting removes any dependence on the order of the two callbacks: with no remote
            // file, Firebase reports False and the settings end on Timeout.
            Assert.Equal(new[] { "Firebase:False", "Settings:Timeout" }, l_Spy.Only("Settings", "Firebase").OrderBy(c => c));
            Assert.True(t.Log.Has("onRemoteSettingsTimeout()"));
            // These are the values kept when no remote update replaces them.
            Assert.Equal("Straight", Global.RemoteSettings.FirebaseRemoteConfig.InputType);
            Assert.Equal(6, Global.RemoteSettings.GameRemoteSettings.InterstitialGameOverCounter);
        }

        [Fact]
        public void RemoteIsAmazingEnabledQuitsTheGame()
        {
            using TestGame t = new TestGame(new { IsAmazingEnabled = true });
            // RunUntil also stops once the engine has quit; 5 seconds allows up to 300 frames.
            Assert.True(RunUntil(() => EngineHost.HasQuit, 5));
            Assert.True(t.Log.Has("Amazing Game"));
        }

        #endregion

        #region Ads

        [Fact]
        public void RemoteSwitchesTurnBannerAndInterstitialOff()
        {
            using TestGame t = new TestGame(new { IsBannerEnabled = false, IsInterstitialEnabled = false });
            t.WaitForRemote();
            // The extra two seconds give the ads manager time to init and to decide on loading
            // before the log is checked.
            EngineHost.RunSeconds(2);
            Assert.True(t.Log.Has("[IronSource] init"));
            Assert.False(t.Log.Has("[IronSource] loadBanner"));
            Assert.False(t.Log.Has("[IronSource] loadInterstitial"));

            // Calling the show methods directly shows that the remote switches are checked at show
            // time as well as at load time.
            Global.Ads.ShowBanner();
            Global.Ads.ShowInterstitial();
            Assert.True(t.Log.Has("Banner is disabled by RemoteSettings"));
            Assert.True(t.Log.Has("Interstitial is disabled by RemoteSettings"));
            Assert.False(t.Log.Has("[IronSource] loadBanner"));
            Assert.False(t.Log.Has("[IronSource] showInterstitial"));
        }

        [Fact]
        public void ReachedDailyCapsStopAdsAndReportTheCap()
        {
            using TestGame t = new TestGame(new { TotalInterstitialsPerDay = 2, TotalRewardVideosPerDay = 2 });
            t.WaitForRemote();
            EngineHost.RunSeconds(2);
            // Starting from 1 with a cap of 2, the first show raises the count to 2. The reload
            // and second show then hit the cap, so exactly one showInterstitial line appears and
            // the cap event reports Cap=2.
            Data.TotalInterstitialViewedInDay = 1;
            Global.Ads.ShowInterstitial();
            Assert.Equal(2, Data.TotalInterstitialViewedInDay);
            Global.Ads.LoadInterstitial();
            Global.Ads.ShowInterstitial();
            Assert.Single(t.Log.Lines, l => l.StartsWith("[IronSource] showInterstitial"));
            Assert.True(t.Log.Has("[Firebase Analytics] LogEvent AdInterstitial_CapReach Cap=2"));

            // With the count already at the cap of 2, the callback is never invoked, so l_Reward
            // stays null.
            Data.TotalVideosWatchedInDay = 2;
            string l_Reward = null;
            Global.Ads.ShowRewardVideo(r => l_Reward = r);
            Assert.Null(l_Reward);
            Assert.False(t.Log.Has("[IronSource] showRewardedVideo"));
            Assert.True(t.Log.Has("[Firebase Analytics] LogEvent AdRewardVideo_CapReach Cap=2"));
        }

        [Fact]
        public void BoughtAdRemovalBlocksBannerAndInterstitialButNotRewardVideos()
        {
            using TestGame t = new TestGame();
            t.WaitForRemote();
            EngineHost.RunSeconds(2);
            // A loaded interstitial here means its absence below comes from the purchase flag, not
            // from loading.
            Assert.True(Global.Ads.IsInterstitialLoaded());

            Data.RemoveAds = true;
            // Mark stores the current log length, so Since only looks at lines written after
            // RemoveAds is set.
            int l_Mark = t.Log.Mark;
            Global.Ads.ShowBanner();
            Global.Ads.ShowInterstitial();
            Assert.True(t.Log.Has("Player purchased Removed Ads, won't show ads"));
            Assert.Empty(t.Log.Since(l_Mark, "[IronSource] displayBanner"));
            Assert.Empty(t.Log.Since(l_Mark, "[IronSource] showInterstitial"));
            string l_Reward = null;
            Global.Ads.ShowRewardVideo(r => l_Reward = r);
            // Reward videos still play and pass the network name to the callback.
            Assert.Equal("ironSource", l_Reward);
        }

        [Fact]
        public void AdsDisabledRemotelyGrantTheRewardWithNone()
        {
            using TestGame t = new TestGame(new { IsAdsEnabled = false });
            t.WaitForRemote();
            EngineHost.RunSeconds(2);
            // With ads disabled remotely, ironSource never initializes and the reward callback is
            // called at once with "None".
            Assert.False(t.Log.Has("[IronSource] init"));
            string l_Reward = null;
            Global.Ads.ShowRewardVideo(r => l_Reward = r);
            Assert.Equal("None", l_Reward);
            Assert.True(t.Log.Has("Ads are not enabled by remote"));
        }

        #endregion

        #region Analytics

        [Fact]
        public void AppsFlyerGetsALevelEventOnlyOnEveryFifthLevelUpTo50()
        {
            using TestGame t = new TestGame();
            // Each level is completed from one below it. Only 10 yields an event: 11 is not a
            // multiple of five and 55 is above 50.
            foreach (int l_Level in new[] { 10, 11, 55 })
            {
                Data.CurrentLevel = l_Level - 1;
                Global.Level.LevelComplete();
            }
            Assert.Equal(new[] { "[AppsFlyer] trackRichEvent af_level_10 LevelId=10" }, t.Log.Since(0, "[AppsFlyer] trackRichEvent af_level_"));
        }

        #endregion

        #region Purchase

        [Fact]
        public void PurchasesInTheFirstSecondsOrThroughARestoreButtonAreRestores()
        {
            using TestGame t = new TestGame();
            EventSpy l_Spy = EventSpy.Add();
            int l_Fired = 0;
            iAPManager.OnRemoveAdsPurchased += () => l_Fired++;
            IAPButton l_RemoveAdsButton = GameHost.Bootstrap.RemoveAdsIAPButton;

            // This press comes in the first seconds and the product is not yet bought, so it is
            // reported as a restore failed with UserCancelled.
            l_RemoveAdsButton.PurchaseProduct();
            EngineHost.RunFrame();
            StoreStandIn.MarkBought(iAPManager.k_NoAdsId);
            // After MarkBought, the same early press becomes a completed restore and raises
            // OnRemoveAdsPurchased.
            l_RemoveAdsButton.PurchaseProduct();
            EngineHost.RunFrame();
            Assert.True(Data.RemoveAds);

            // Six seconds moves past the early window, so the third restore comes only from the
            // IsRestore flag, giving two completions in total.
            EngineHost.RunSeconds(6);
            GameHost.Bootstrap.RemoveAdsHelper.IsRestore = true;
            Assert.True(GameHost.Tap("Remove Ads Button"));
            EngineHost.RunFrame();
            string l_Restored = "RestoreComplete:" + iAPManager.k_NoAdsId;
            Assert.Equal(new[] { "RestoreFailed:UserCancelled", l_Restored, l_Restored }, l_Spy.Only("Purchase", "Restore"));
            Assert.Equal(2, l_Fired);
        }

        #endregion

        #region Gift and notifications

        [Fact]
        public void GiftIsGrantedOnlyWhenReadyAndTheTutorialIsFinished()
        {
            using TestGame t = new TestGame();
            EngineHost.RunFrame();
            System.DateTime l_GiftTime = Data.GiftTime;
            Assert.True(GameHost.Tap("Gift Button"));
            // An unchanged GiftTime shows the tap granted nothing while the tutorial is
            // unfinished.
            Assert.Equal(l_GiftTime, Data.GiftTime);
            Assert.True(t.Log.Has("GIFT NOT READY"));

            // Passing the tutorial fields finishes the tutorial the gift asks for.
            Game.CurrFieldNum = Game.LevelToShowTutorial2 + 1;
            Game.CheckForTutorial();
            Assert.True(GameHost.Tap("Gift Button"));
            l_GiftTime = Data.GiftTime;
            // One second after granting, the gift is disabled, so the next tap logs not-ready
            // again and leaves GiftTime as set by the grant.
            EngineHost.RunSeconds(1);
            Assert.False(GameHost.Bootstrap.Gift.IsGiftEnabled);
            Assert.True(GameHost.Tap("Gift Button"));
            Assert.Equal(l_GiftTime, Data.GiftTime);
            Assert.Equal(2, t.Log.Count("GIFT NOT READY"));
        }

        [Fact]
        public void NothingIsScheduledWithNotificationsDisabledOrNotAllowed()
        {
            using TestGame t = new TestGame();
            EngineHost.RunFrame();
            Data.IsTutorialFinished = true;
            Global.Notifications.IsEnabled = false;
            // Schedule returns -1 when notifications are disabled, and the gift tap logs the same
            // refusal.
            Assert.Equal(-1, Global.Notifications.Schedule(5, "Title", "Body", Color.blue));
            Assert.True(GameHost.Tap("Gift Button"));
            Assert.True(t.Log.Has("NotificationsManager-Schedule() Notifications are disabled"));

            Global.Notifications.IsEnabled = true;
            Data.IsNotificationAllowed = false;
            // With notifications not allowed, resetting the gift sets no notification but still
            // moves GiftTime about an hour ahead.
            GameHost.Bootstrap.Gift.ResetGiftTime();
            Assert.False(t.Log.Has("Controller.SetNotification("));
            Assert.True(Data.GiftTime > System.DateTime.Now.AddMinutes(59));
        }

        #endregion
    }
}
