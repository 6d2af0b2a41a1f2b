/*
 * Grants the remove-ads purchase when it is bought or restored. Both paths check the product id,
 * set RemoveAds in storage, hide the banner and notify OnRemoveAdsPurchased subscribers, so a
 * restore has the same effect as a purchase.
 */
using LorvaTor;
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class iAPManager : iAPManagerBase
{
	public const string k_NoAdsId = "com.fennoren.pocketminigolf.ball.removeads";
	/// <summary>
	/// Static hook for other code to react to ad removal; it is null until something subscribes.
	/// </summary>
	public static Action OnRemoveAdsPurchased = null;

	public override void OnIAP_PurchaseComplete(Product i_Product)
	{
		Debug.Log("iAPManager: OnIAP_PurchaseComplete Product: " + i_Product.definition.id);
		base.OnIAP_PurchaseComplete(i_Product);

		// Exact id match; any other product only gets the base handling.
		if (i_Product.definition.id == k_NoAdsId)
		{
			StorageManager.StorageData.RemoveAds = true;
			AdsMediationManager.HideBanner();
			OnRemoveAdsPurchased.InvokeSafe();
		}
	}

	public override void OnIAP_PurchaseRestoreComplete(Product i_Product)
	{
		Debug.Log("iAPManager: OnIAP_PurchaseRestoreComplete Product: " + i_Product.definition.id);
		base.OnIAP_PurchaseRestoreComplete(i_Product);

		if (i_Product.definition.id == k_NoAdsId)
		{
			StorageManager.StorageData.RemoveAds = true;
			AdsMediationManager.HideBanner();
			OnRemoveAdsPurchased.InvokeSafe();
		}
	}
}
