/*
 * Exposes a set of game settings, each as a serialized default field paired with a read-only
 * property. The property returns the Unity Remote Settings value once a server update has been
 * received, and the default otherwise. Each property passes its own name as the remote key, so
 * renaming a property changes which key it reads. The Odin attributes put every default and its
 * live property in one horizontal row, giving a two-column Default | Remote inspector view. All
 * getters share the static flag on RemoteSettingsManager, so every setting switches between
 * defaults and server values at the same moment.
 */
using Sirenix.OdinInspector;
using Sirenix.Serialization;

namespace LorvaTor
{ 
    /// <summary>
    /// Defaults come from the field initializers unless serialized data replaces them.
    /// IsDebugEnabled, IsAdsEnabled, IsVideosEnabled and IsContinueAllowed start true, and the
    /// other bools start false. InterstitialGameOverCounter starts at 6, and both Unity IDs start
    /// at 0.
    /// </summary>
    public class GameRemoteSettingsBase 
    {
        [OdinSerialize]
        [LabelText(nameof(IsDebugEnabled))]
        [HorizontalGroup(nameof(IsDebugEnabled), 60.0f, Title = "                               Default | Remote")]
        private bool m_IsDebugEnabledDefault = true;
        /// <summary>
        /// Read-only in the inspector. The value shown is whatever the getter returns at that
        /// moment: the default before a server update, the remote value after one.
        /// </summary>
        [ShowInInspector]
        [ReadOnly]
        [HideLabel]
        [HorizontalGroup(nameof(IsDebugEnabled))]
        public bool IsDebugEnabled
        {
            // The key is the literal property name, so the server-side key must match it exactly,
            // including case.
            get { return GetRemoteBoolValue(nameof(IsDebugEnabled), m_IsDebugEnabledDefault); }
        }

        [OdinSerialize]
        [LabelText(nameof(IsAdsEnabled))]
        [HorizontalGroup(nameof(IsAdsEnabled), 60.0f)]
        private bool m_IsAdsEnabledDefault = true;
        [ShowInInspector]
        [ReadOnly]
        [HideLabel]
        [HorizontalGroup(nameof(IsAdsEnabled))]
        public bool IsAdsEnabled
        {
            get { return GetRemoteBoolValue(nameof(IsAdsEnabled), m_IsAdsEnabledDefault); }
        }

        [OdinSerialize]
        [LabelText(nameof(IsAdsDebugEnabled))]
        [HorizontalGroup(nameof(IsAdsDebugEnabled), 60.0f)]
        private bool m_IsAdsDebugEnabledDefault;
        [ShowInInspector]
        [ReadOnly]
        [HideLabel]
        [HorizontalGroup(nameof(IsAdsDebugEnabled))]
        public bool IsAdsDebugEnabled
        {
            get { return GetRemoteBoolValue(nameof(IsAdsDebugEnabled), m_IsAdsDebugEnabledDefault); }
        }
         
        [OdinSerialize]
        [LabelText(nameof(IsFPSVisible))]
        [HorizontalGroup(nameof(IsFPSVisible), 60.0f)]
        private bool m_IsFPSVisibleDefault;
        [ShowInInspector]
        [ReadOnly]
        [HideLabel]
        [HorizontalGroup(nameof(IsFPSVisible))]
        public bool IsFPSVisible
        {
            get { return GetRemoteBoolValue(nameof(IsFPSVisible), m_IsFPSVisibleDefault); }
        }
         
        [OdinSerialize]
        [LabelText(nameof(IsInterstitialEnabled))]
        [HorizontalGroup(nameof(IsInterstitialEnabled), 60.0f)]
        private bool m_IsInterstitialEnabledDefault;
        [ShowInInspector]
        [ReadOnly]
        [HideLabel]
        [HorizontalGroup(nameof(IsInterstitialEnabled))]
        public bool IsInterstitialEnabled
        {
            get { return GetRemoteBoolValue(nameof(IsInterstitialEnabled), m_IsInterstitialEnabledDefault); }
        }
         
        [OdinSerialize]
        [LabelText(nameof(IsBannerEnabled))]
        [HorizontalGroup(nameof(IsBannerEnabled), 60.0f)]
        private bool m_IsBannerEnabledDefault;
        [ShowInInspector]
        [ReadOnly]
        [HideLabel]
        [HorizontalGroup(nameof(IsBannerEnabled))]
        public bool IsBannerEnabled
        {
            get { return GetRemoteBoolValue(nameof(IsBannerEnabled), m_IsBannerEnabledDefault); }
        } 
        
        [OdinSerialize]
        [LabelText(nameof(IsVideosEnabled))]
        [HorizontalGroup(nameof(IsVideosEnabled), 60.0f)]
        private bool m_IsVideosEnabledDefault = true;
        [ShowInInspector]
        [ReadOnly]
        [HideLabel]
        [HorizontalGroup(nameof(IsVideosEnabled))]
        public bool IsVideosEnabled
        {
            get { return GetRemoteBoolValue(nameof(IsVideosEnabled), m_IsVideosEnabledDefault); }
        }

        [OdinSerialize]
        [LabelText(nameof(IsContinueAllowed))]
        [HorizontalGroup(nameof(IsContinueAllowed), 60.0f)]
        private bool m_IsContinueAllowedDefault = true;
        [ShowInInspector]
        [ReadOnly]
        [HideLabel]
        [HorizontalGroup(nameof(IsContinueAllowed))]
        public bool IsContinueAllowed
        {
            get { return GetRemoteBoolValue(nameof(IsContinueAllowed),m_IsContinueAllowedDefault); }
        }

        [OdinSerialize]
        [LabelText(nameof(IsShowInterstitialOnLaunch))]
        [HorizontalGroup(nameof(IsShowInterstitialOnLaunch), 60.0f)]
        private bool m_IsShowInterstitialOnLaunch;
        [ShowInInspector]
        [ReadOnly]
        [HideLabel]
        [HorizontalGroup(nameof(IsShowInterstitialOnLaunch))]
        public bool IsShowInterstitialOnLaunch
        {
            get { return GetRemoteBoolValue(nameof(IsShowInterstitialOnLaunch), m_IsShowInterstitialOnLaunch);}
        }
         
        [OdinSerialize]
        [LabelText(nameof(InterstitialGameOverCounter))]
        [HorizontalGroup(nameof(InterstitialGameOverCounter), 60.0f)]
        private int m_InterstitialGameOverCounter = 6;
        [ShowInInspector]
        [ReadOnly]
        [HideLabel]
        [HorizontalGroup(nameof(InterstitialGameOverCounter))]
        public int InterstitialGameOverCounter
        {
            get { return GetRemoteIntValue(nameof(InterstitialGameOverCounter), m_InterstitialGameOverCounter);}
        }
        
        /// <summary>
        /// Integer settings go through the same gate as the bools, using GetRemoteIntValue.
        /// </summary>
        [OdinSerialize]
        [LabelText(nameof(UnityIdAndroid))]
        [HorizontalGroup(nameof(UnityIdAndroid), 60.0f)]
        private int m_UnityIdAndroid;
        [ShowInInspector]
        [ReadOnly]
        [HideLabel]
        [HorizontalGroup(nameof(UnityIdAndroid))]
        public int UnityIdAndroid
        {
            get { return GetRemoteIntValue(nameof(UnityIdAndroid), m_UnityIdAndroid);}
        }
        
        [OdinSerialize]
        [LabelText(nameof(UnityIdIOS))]
        [HorizontalGroup(nameof(UnityIdIOS), 60.0f)]
        private int m_UnityIdIOS; 
        [ShowInInspector]
        [ReadOnly]
        [HideLabel]
        [HorizontalGroup(nameof(UnityIdIOS))]
        public int UnityIdIOS
        {
            get { return GetRemoteIntValue(nameof(UnityIdIOS),m_UnityIdIOS);}
        }
        
        [OdinSerialize]
        [LabelText(nameof(IsAmazingEnabled))]
        [HorizontalGroup(nameof(IsAmazingEnabled), 60.0f)]
        private bool m_IsAmazingEnabled;  
        [ShowInInspector]
        [ReadOnly]
        [HideLabel]
        [HorizontalGroup(nameof(IsAmazingEnabled))]
        public bool IsAmazingEnabled
        {
            get { return GetRemoteBoolValue(nameof(IsAmazingEnabled),m_IsAmazingEnabled);}
        }

        /// <summary>
        /// Returns the fallback unless the last Completed callback reported a server update. Only
        /// then is the key looked up, and GetBool still returns the fallback for a key the server
        /// did not send.
        /// </summary>
        protected bool GetRemoteBoolValue(string i_Key, bool i_DefaultValue)
        {
            // The flag mirrors only the most recent Completed callback. A later callback without
            // server data, such as an offline start, turns every getter back to its default.
            if (!RemoteSettingsManager.s_WasLastUpdatedFromServer)
                return i_DefaultValue;
            return UnityEngine.RemoteSettings.GetBool(i_Key, i_DefaultValue);
        }
        /// <summary>
        /// Same gate and fallback rules as GetRemoteBoolValue, applied to integers.
        /// </summary>
        protected int GetRemoteIntValue(string i_Key, int i_DefaultValue)
        {
            if (!RemoteSettingsManager.s_WasLastUpdatedFromServer)
                return i_DefaultValue;
            return UnityEngine.RemoteSettings.GetInt(i_Key, i_DefaultValue);
        }
        /// <summary>
        /// String variant of the same gate; it is protected, so derived classes can add string
        /// settings with identical fallback behavior.
        /// </summary>
        protected string GetRemoteStringValue(string i_Key, string i_DefaultValue)
        {
            if (!RemoteSettingsManager.s_WasLastUpdatedFromServer)
                return i_DefaultValue;
            return UnityEngine.RemoteSettings.GetString(i_Key, i_DefaultValue);
        }
    }
}
