/*
 * Routes Unity IAP purchase results to LifeCycleManager and labels each one a restore or a new
 * purchase according to the m_IsRestore flag. The flag starts true, is cleared six seconds after
 * app launch through MonoBehaviour.Invoke, and can be set at any time through SetIsRestore.
 * Completed purchases also go to ProcessPurchasedProduct, an empty hook for subclasses, whichever
 * label they get.
 */
using Sirenix.OdinInspector;
using UnityEngine.Purchasing;

namespace LorvaTor
{
    public class iAPManagerBase : LifeCycleAttacher,
                                  IIAPEvents,
                                  IInitializationEvents
    {
        [ShowInInspector]
        [ReadOnly]
        protected bool m_IsRestore = true;
        protected override int GetExecutionOrder()
        {
            return Constants.ExecutionOrder_iAPManager;
        }


        public void OnInit_AppLaunch()
        {
            // Invoke looks the method up by name after 6 seconds; nameof keeps that string in step
            // with the method's name.
            Invoke(nameof(unsetRestore), 6);
        }

        private void unsetRestore()
        {
            m_IsRestore = false;
        }

        public void OnInit_Init()
        {
        }

        public void SetIsRestore(bool i_Value)
        {
            m_IsRestore = i_Value;
        }

        public void OnPurchaseComplete(Product i_Product)
        {
            // A null product is dropped with no event and no processing.
            if (i_Product != null)
            {
                if (m_IsRestore)
                {
                    OnIAP_PurchaseRestoreComplete(i_Product);
                }
                else
                {
                    OnIAP_PurchaseComplete(i_Product);
                }
                ProcessPurchasedProduct(i_Product);
            }
        }

        /// <summary>
        /// Failures are forwarded even when i_Product is null, split into restore and purchase the
        /// same way.
        /// </summary>
        public void OnPurchaseFailed(Product i_Product, PurchaseFailureReason i_Reason)
        {
            if (m_IsRestore)
            {
                OnIAP_PurchaseRestoreFailed(i_Product, i_Reason);
            }
            else
            {
                OnIAP_PurchaseFailed(i_Product, i_Reason);
            }
        }

        public virtual void OnIAP_PurchaseComplete(Product i_Product)
        {
            LifeCycleManager.Instance.OnIAP_PurchaseComplete(i_Product);
        }
        public virtual void OnIAP_PurchaseRestoreComplete(Product i_Product)
        {
            LifeCycleManager.Instance.OnIAP_PurchaseRestoreComplete(i_Product);
        }
        public virtual void OnIAP_PurchaseFailed(Product i_Product, PurchaseFailureReason i_Reason)
        {
            LifeCycleManager.Instance.OnIAP_PurchaseFailed(i_Product, i_Reason);
        }
        public void OnIAP_PurchaseRestoreFailed(Product i_Product, PurchaseFailureReason i_Reason)
        {
            LifeCycleManager.Instance.OnIAP_PurchaseRestoreFailed(i_Product, i_Reason);
        }

        protected virtual void ProcessPurchasedProduct(Product i_Product)
        {

        }
    }
}
