// Stand-in for Unity IAP (UnityEngine.Purchasing): only the reason the stand-in store gives.
namespace UnityEngine.Purchasing
{
    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }
}
