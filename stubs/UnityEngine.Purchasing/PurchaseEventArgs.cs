// Stand-in for Unity IAP (UnityEngine.Purchasing): only what CompleteProject.Purchaser calls.
namespace UnityEngine.Purchasing
{
    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }

        internal PurchaseEventArgs(Product _product)
        {
            purchasedProduct = _product;
        }
    }
}
