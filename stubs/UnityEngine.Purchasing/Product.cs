// Stand-in for Unity IAP (UnityEngine.Purchasing): only what CompleteProject.Purchaser calls.
namespace UnityEngine.Purchasing
{
    public class Product
    {
        public ProductDefinition definition { get; private set; }

        // every configured product is on sale in the stand-in
        public bool availableToPurchase
        {
            get { return true; }
        }

        internal Product(ProductDefinition _definition)
        {
            definition = _definition;
        }
    }
}
