/*
 * Exposes the ad-result callbacks of IAdsEvents as button actions that can be picked in the
 * inspector. Each callback passes the network name and success flag on to LifeCycleManager
 * unchanged.
 */
using LorvaTor;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using UnityEngine;

public class AdsMediationEventsBehaviour : ButtonBehaviour, IAdsEvents
{
	/// <summary>
	/// The inspector dropdown and the click binding offer only the methods declared on IAdsEvents.
	/// </summary>
	protected override System.Reflection.MethodInfo[] EventMethods => typeof(IAdsEvents).GetMethods(); 
	
	public void OnAds_BannerShown(string i_AdNetwork, bool i_Success)
	{
		LifeCycleManager.Instance.OnAds_BannerShown(i_AdNetwork, i_Success);
	}

	public void OnAds_InterstitialShown(string i_AdNetwork, bool i_Success)
	{
		LifeCycleManager.Instance.OnAds_InterstitialShown(i_AdNetwork, i_Success);
	}

	public void OnAds_RewardVideoShown(string i_AdNetwork, bool i_Success)
	{
		LifeCycleManager.Instance.OnAds_RewardVideoShown(i_AdNetwork, i_Success);
	}
}
