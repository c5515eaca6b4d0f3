// Stand-in for Unity IAP (UnityEngine.Purchasing): named by IStoreListener.OnInitializeFailed;
// the stand-in never fails to initialize.
namespace UnityEngine.Purchasing
{
    public enum InitializationFailureReason
    {
        PurchasingUnavailable
    }
}
