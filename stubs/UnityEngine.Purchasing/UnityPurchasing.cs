// Stand-in for Unity IAP (UnityEngine.Purchasing): only what CompleteProject.Purchaser calls.
namespace UnityEngine.Purchasing
{
    public static class UnityPurchasing
    {
        // Initialization succeeds at once: the listener gets OnInitialized before this returns.
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            StandInStore store = new StandInStore(listener, builder.productIds);
            Debug.Log("iap: initialized with " + builder.productIds.Count + " products");
            listener.OnInitialized(store, store);
        }
    }
}
