// Stand-in for Unity IAP (UnityEngine.Purchasing): only what CompleteProject.Purchaser calls.
namespace UnityEngine.Purchasing
{
    public interface IStoreController
    {
        ProductCollection products { get; }

        void InitiatePurchase(Product product);
    }
}
