using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Firebase.Extensions;
using UnityEngine;

namespace LorvaTor
{
    /// <summary>
    /// The game's Firebase Remote Config keys. Each key is the name of its field, found by
    /// reflection over the public fields, and the field's initializer is its default, the value
    /// that holds until a fetch succeeds and for every key the server leaves out.
    /// </summary>
    [Serializable]
    public class FirebaseRemoteConfig
    {
        #region Settings
        public bool IsDeveloperMode = false;
        /// <summary>
        /// How long a fetched config stays cached before a fetch asks the server again.
        /// </summary>
        public int FetchTimeSpanHours = 12;
        #endregion

        #region Ads
        public bool IsAdsEnabled = true;
        public bool IsAdsDebugEnabled = false;
        public bool IsBannerEnabled = true;
        public bool IsInterstitialEnabled = true;
        /// <summary>
        /// Shows the first interstitial that loads, if it loads within
        /// InterstitalSessionStartEnabledSecondsAllowed seconds of the app start.
        /// </summary>
        public bool InterstitalSessionStartEnabled = false;
        public int InterstitalSessionStartEnabledSecondsAllowed = 10;
        /// <summary>
        /// An interstitial every Nth game over of a session; 0 or less never.
        /// </summary>
        public int InterstitialGameOverCounter = 3;
        public int TotalInterstitialsPerDay = 50;
        public bool IsRewardVideosEnabled = true;
        /// <summary>
        /// Whether a lost game may offer a continue, which is paid with a reward video.
        /// </summary>
        public bool IsRewardVideosActive = true;
        public int TotalRewardVideosPerDay = 50;
        public int MaxContinueAmount = 1;
        #endregion

        #region Game
        /// <summary>
        /// "Straight" or "Curved": a curved shot bends with a sideways pull.
        /// </summary>
        public string InputType = "Straight";
        public bool BallShouldBounce = false;
        /// <summary>
        /// A bonus field comes after every this many fields; a divisor, so above 0.
        /// </summary>
        public int BonusFieldEveryXWins = 5;
        /// <summary>
        /// Comma list of 1-based field numbers, e.g. "2,1,3"; empty keeps the scene order.
        /// </summary>
        public string LevelsOrder = "";
        public bool ShowAfterGameLaunch = false;
        public int RestartsUntilHighScoreScreen = 5;
        public bool IsDebugMenuEnabled = true;
        public bool ShowUDIDDebug = false;
        #endregion

        #region Firebase
        /// <summary>
        /// Hands every key with its current value to Firebase as the default, so a key missing on
        /// the server reads back unchanged.
        /// </summary>
        public void SetDefaults()
        {
            Firebase.RemoteConfig.FirebaseRemoteConfig.Settings = new Firebase.RemoteConfig.ConfigSettings { IsDeveloperMode = IsDeveloperMode };
            Firebase.RemoteConfig.FirebaseRemoteConfig.SetDefaults(keyFields.ToDictionary(field => field.Name, field => field.GetValue(this)));
        }

        /// <summary>
        /// Fetches (from cache when younger than FetchTimeSpanHours), activates and reads every key
        /// back, then calls i_OnFetched on the main thread: true after a fetch, false when it failed
        /// and the fields kept their values.
        /// </summary>
        public void Fetch(Action<bool> i_OnFetched)
        {
            Firebase.RemoteConfig.FirebaseRemoteConfig.FetchAsync(TimeSpan.FromHours(FetchTimeSpanHours)).ContinueWithOnMainThread(task =>
            {
                bool l_IsFetched = !task.IsFaulted && !task.IsCanceled;
                if (l_IsFetched)
                {
                    Firebase.RemoteConfig.FirebaseRemoteConfig.ActivateFetched();
                    readValues();
                }
                else
                {
                    Debug.LogWarningFormat("FirebaseRemoteConfig: fetch failed, defaults kept. {0}", task.Exception?.GetBaseException().Message);
                }

                i_OnFetched.InvokeSafe(l_IsFetched);
            });
        }

        /// <summary>
        /// Every key: each public field but the two settings, named by the field.
        /// </summary>
        private IEnumerable<FieldInfo> keyFields => GetType().GetFields().Where(field => field.Name != nameof(IsDeveloperMode) && field.Name != nameof(FetchTimeSpanHours));

        /// <summary>
        /// Reads each key back by its own name, as the type of its field.
        /// </summary>
        private void readValues()
        {
            foreach (FieldInfo l_Field in keyFields)
            {
                Firebase.RemoteConfig.ConfigValue l_Value = Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue(l_Field.Name);
                if (l_Field.FieldType == typeof(bool))
                    l_Field.SetValue(this, l_Value.BooleanValue);
                else if (l_Field.FieldType == typeof(int))
                    l_Field.SetValue(this, (int)l_Value.LongValue);
                else
                    l_Field.SetValue(this, l_Value.StringValue);
            }
        }
        #endregion
    }
}
