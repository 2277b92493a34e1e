// Stand-in for Unity IAP (UnityEngine.Purchasing): initialization succeeds on the next frame and the
// store answers unpaid: nothing is ever bought through it.
using UnityEngine;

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
    }
}
