// Stand-in for Unity IAP (UnityEngine.Purchasing): initialization succeeds on the next frame and the
// store answers unpaid: a purchase asked for by the purchase button (IAPButton) fails on a later frame.
// Only a test's own call may set UnityPurchasing.pays; no start, setting or scene sets it.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Purchasing
{
    public enum ProductType { NonConsumable }
    public enum PurchaseProcessingResult { Complete }
    public enum InitializationFailureReason { PurchasingUnavailable }
    public enum PurchaseFailureReason { PurchasingUnavailable }

    public interface IPurchasingModule { }
    public interface IStoreController { }
    public interface IExtensionProvider { }

    public sealed class Product { }
    public sealed class PurchaseEventArgs { }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product item, PurchaseFailureReason r);
    }

    public sealed class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public sealed class ConfigurationBuilder
    {
        public static ConfigurationBuilder Instance(IPurchasingModule module) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type) { return this; }
    }

    public static class UnityPurchasing
    {
        sealed class Store : IStoreController, IExtensionProvider { }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store();
            Host.Later(() => listener.OnInitialized(store, store));
        }

        /// <summary>False: the store answers unpaid. Only a test's own call sets it.</summary>
        public static bool pays;

        internal static void Purchase(IAPButton button)
        {
            Host.Later(() => (pays ? button.onPurchaseComplete : button.onPurchaseFailed).Invoke());
        }
    }

    /// <summary>The purchase button: a click of its object's Button asks the store to buy productId.</summary>
    public class IAPButton : MonoBehaviour
    {
        public string productId;
        public UnityEvent onPurchaseComplete = new UnityEvent();
        public UnityEvent onPurchaseFailed = new UnityEvent();

        void Awake()
        {
            GetComponent<Button>().onClick.AddListener(() => UnityPurchasing.Purchase(this));
        }
    }
}
