// Stand-in for Unity IAP (UnityEngine.Purchasing): only what CompleteProject.Purchaser calls.
namespace UnityEngine.Purchasing
{
    public enum PurchaseProcessingResult
    {
        Complete
    }
}
