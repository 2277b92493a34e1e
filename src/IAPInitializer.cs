using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Starts Unity IAP with one non-consumable product. initializedCorrectly records the outcome for
/// the remove-ads button.
/// </summary>
public class IAPInitializer : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// False until OnInitialized runs.
    /// </summary>
    public static bool initializedCorrectly;
    // Use this for initialization
    void Awake()
    {
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct("levelpackfoo", ProductType.NonConsumable);
        // Initialization is asynchronous, and the flag changes only when one of the callbacks
        // below arrives.
        UnityPurchasing.Initialize(this, builder);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        initializedCorrectly = true;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        initializedCorrectly = false;
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product item, PurchaseFailureReason r)
    {
        // A product purchase attempt did not succeed.
    }
}
