// Stand-in for Unity IAP (UnityEngine.Purchasing): the store behind IStoreController.
// It answers UNPAID: every purchase fails with PaymentDeclined, unless a test itself sets
// testApprovesPurchases = true. No setting, environment variable or start option sets it.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class StandInStore : IStoreController, IExtensionProvider
    {
        // only a test's own code may set this; false means no purchase ever goes through
        public static bool testApprovesPurchases = false;

        readonly IStoreListener listener;
        readonly ProductCollection productCollection;

        internal StandInStore(IStoreListener _listener, List<string> _productIds)
        {
            listener = _listener;
            List<Product> list = new List<Product>();
            foreach (string id in _productIds)
            {
                list.Add(new Product(new ProductDefinition(id)));
            }
            productCollection = new ProductCollection(list);
        }

        public ProductCollection products
        {
            get { return productCollection; }
        }

        public void InitiatePurchase(Product product)
        {
            if (testApprovesPurchases == false)
            {
                Debug.Log("iap: purchase " + product.definition.id + " declined (stand-in answers unpaid)");
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }

            Debug.Log("iap: purchase " + product.definition.id + " approved by test");
            listener.ProcessPurchase(new PurchaseEventArgs(product));
        }
    }
}
