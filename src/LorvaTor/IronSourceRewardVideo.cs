/*
 * Wraps ironSource rewarded videos and carries the caller's callbacks across the asynchronous
 * show. ShowRewardVideo stores the success and end callbacks in fields, runs the start callback at
 * once, then asks the SDK to show. Later the rewarded handler calls success with "ironSource", and
 * the closed or show-failed handler calls end. Each stored callback is cleared after it runs, so
 * it runs at most once per show.
 */
using System;
using UnityEngine;

namespace LorvaTor
{
    public class IronSourceRewardVideo
    {
        /// <summary>
        /// Placement names that callers can pass as i_PlacementId.
        /// </summary>
        public const string k_RewardVideoRevivePlacementId = "Revive";
        public const string k_RewardVideoDiamondPlacementId = "Get_Gem";
        public const string k_RewardVideoSkipLevelPlacementId = "Skip_level";
        public const string k_RewardVideoStartFromHighscorePlacementId = "Start_from_highscore";

        /// <summary>
        /// Callbacks from the latest ShowRewardVideo call; a new show overwrites any that have not
        /// yet fired.
        /// </summary>
        private Action<string> m_RewardVideoSuccess;
        private Action m_RewardVideoStart;
        private Action m_RewardVideoEnd;

        public void Init()
        {
            //Add RewardVideo Events
            IronSourceEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
            IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
            IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += RewardedVideoAvailabilityChangedEvent;
            IronSourceEvents.onRewardedVideoAdStartedEvent += RewardedVideoAdStartedEvent;
            IronSourceEvents.onRewardedVideoAdEndedEvent += RewardedVideoAdEndedEvent;
            IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
            IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedVideoAdShowFailedEvent;
            IronSourceEvents.onRewardedVideoAdClickedEvent += RewardedVideoAdClickedEvent;
        }

        public bool IsRewardVideoAvailable()
        {
            return IronSource.Agent.isRewardedVideoAvailable();
        }

        public void ShowRewardVideo(

            Action<string> i_RewardVideoSuccess,
            string i_PlacementId = "",
            Action i_RewardVideoStart = null,
            Action i_RewardVideoEnd = null)
        {
            // When no video is available nothing is stored or called, so the caller's start and
            // end callbacks never run.
            if (IronSource.Agent.isRewardedVideoAvailable())
            {
                this.m_RewardVideoSuccess = i_RewardVideoSuccess;
                this.m_RewardVideoStart = i_RewardVideoStart;
                this.m_RewardVideoEnd = i_RewardVideoEnd;
                // Start runs before showRewardedVideo, so audio is muted before the ad plays. It
                // is then cleared because no event calls it later.
                this.m_RewardVideoStart.InvokeSafe();
                this.m_RewardVideoStart = null;
                // An empty string calls the overload without a placement; any other value is
                // passed as the placement name.
                if (i_PlacementId == "")
                {
                    IronSource.Agent.showRewardedVideo();
                }

                else
                {
                    IronSource.Agent.showRewardedVideo(i_PlacementId);
                }
            }
            else
            {
                Debug.Log("IronSourceRewardVideo-" + Utils.GetFuncName() + ": RewardVideo is not available");
            }

        }

        #region Callbacks

        void RewardedVideoAvailabilityChangedEvent(bool i_CanShowAd)
        {
            Debug.Log(string.Format("{0}-{1}: Value = {2}", nameof(IronSourceRewardVideo), Utils.GetFuncName(), i_CanShowAd));
        }

        //Invoked when the RewardedVideo ad view has opened.
        //Your Activity will lose focus. Please avoid performing heavy 
        //tasks till the video is closed.
        void RewardedVideoAdOpenedEvent()
        {
            Debug.Log("IronSourceRewardVideo-" + Utils.GetFuncName() + ": Reward Video Opened");
        }

        //Invoked when the user completed the video and should be rewarded. 
        //***PARAMETERS: placement -> The name of the reward and the amount***
        void RewardedVideoAdRewardedEvent(IronSourcePlacement i_Placement)
        {
            // Success gets "ironSource" as its source name, while the editor and disabled paths in
            // AdsMediationManagerBase pass "None".
            Debug.Log(string.Format("{0}-{1}: Reward Video Finished with reward, Name = {2} Amount = {3}", nameof(IronSourceRewardVideo), Utils.GetFuncName(), i_Placement.getRewardName(), i_Placement.getRewardAmount()));
            m_RewardVideoSuccess.InvokeSafe("ironSource");
            // Cleared so a repeated rewarded event for the same show does not grant the reward
            // twice.
            m_RewardVideoSuccess = null;
        }

        //Invoked when the RewardedVideo ad view is about to be closed.
        //Your activity will now regain its focus.
        void RewardedVideoAdClosedEvent()
        {
            Debug.Log("IronSourceRewardVideo-" + Utils.GetFuncName() + ": Reward Video Closed");
            // End runs on close whether or not the rewarded event arrived, so audio is unmuted
            // even when no reward was earned.
            m_RewardVideoEnd.InvokeSafe();
            this.m_RewardVideoEnd = null;
        }

        void RewardedVideoAdStartedEvent()
        {
            Debug.Log("IronSourceRewardVideo-" + Utils.GetFuncName() + ": Reward Video Started");
        }

        void RewardedVideoAdEndedEvent()
        {
            Debug.Log("IronSourceRewardVideo-" + Utils.GetFuncName() + ": Reward Video Ended");
        }

        void RewardedVideoAdShowFailedEvent(IronSourceError i_Error)
        {
            Debug.Log(string.Format("{0}-{1}: Reward Video Show Failed, Code: {2}  Description: {3}", nameof(IronSourceRewardVideo), Utils.GetFuncName(), i_Error.getCode(), i_Error.getDescription()));
            // The start callback already ran, so the end callback restores what it muted.
            m_RewardVideoEnd.InvokeSafe();
            // Cleared so a later closed event does not run end a second time.
            this.m_RewardVideoEnd = null;
        }

        void RewardedVideoAdClickedEvent(IronSourcePlacement i_Placement)
        {
            Debug.Log("IronSourceRewardVideo-" + Utils.GetFuncName() + ": Reward Video Ad Clicked, Name = " + i_Placement.getRewardName());
        }
        #endregion
    }
}
