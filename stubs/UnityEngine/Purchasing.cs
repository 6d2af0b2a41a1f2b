// Stands in for Unity IAP (UnityEngine.Purchasing): products, the IAP button and a store that
// answers every purchase as unpaid unless a test marked the product bought (StoreStandIn).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine.Events;
using UnityEngine.UI;

// Only the tests may mark a product bought (StoreStandIn.MarkBought is internal).
[assembly: InternalsVisibleTo("Tests")]

namespace UnityEngine.Purchasing
{
    public enum PurchaseFailureReason
    {
        UserCancelled
    }

    public class ProductDefinition
    {
        internal ProductDefinition(string id) { this.id = id; }

        public string id { get; }
    }

    public class Product
    {
        internal Product(string id) { definition = new ProductDefinition(id); }

        public ProductDefinition definition { get; }
    }

    /// <summary>The store stand-in: a product is paid for only when the test's own call marked it bought.</summary>
    public static class StoreStandIn
    {
        static readonly HashSet<string> s_Bought = new HashSet<string>();

        internal static void MarkBought(string productId) => s_Bought.Add(productId);

        internal static bool IsBought(string productId) => productId != null && s_Bought.Contains(productId);

        internal static void ResetState() => s_Bought.Clear();
    }

    /// <summary>Buys its product when the Button on its object is clicked; the store answers at the next main-thread point of a frame.</summary>
    public class IAPButton : MonoBehaviour
    {
        [Serializable]
        public class OnPurchaseCompletedEvent : UnityEvent<Product>
        {
        }

        [Serializable]
        public class OnPurchaseFailedEvent : UnityEvent<Product, PurchaseFailureReason>
        {
        }

        public string productId;
        public OnPurchaseCompletedEvent onPurchaseComplete = new OnPurchaseCompletedEvent();
        public OnPurchaseFailedEvent onPurchaseFailed = new OnPurchaseFailedEvent();

        void Start()
        {
            Button button = GetComponent<Button>();
            if (button != null)
                button.onClick.AddListener(PurchaseProduct);
        }

        public void PurchaseProduct()
        {
            Product product = new Product(productId);
            bool bought = StoreStandIn.IsBought(productId);
            Debug.Log("[Purchasing] Purchase " + productId + ": " + (bought ? "paid" : "not paid"));
            Engine.Post(() =>
            {
                if (bought)
                    onPurchaseComplete.Invoke(product);
                else
                    onPurchaseFailed.Invoke(product, PurchaseFailureReason.UserCancelled);
            });
        }
    }
}
