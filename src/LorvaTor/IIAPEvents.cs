using UnityEngine.Purchasing;

namespace LorvaTor
{
    /// <summary>
    /// Store results, split by iAPManagerBase into new purchases and restores.
    /// </summary>
    public interface IIAPEvents
    {
        void OnIAP_PurchaseComplete(Product i_Product);
        void OnIAP_PurchaseRestoreComplete(Product i_Product);
        void OnIAP_PurchaseFailed(Product i_Product, PurchaseFailureReason i_Reason);
        void OnIAP_PurchaseRestoreFailed(Product i_Product, PurchaseFailureReason i_Reason);
    }
}
