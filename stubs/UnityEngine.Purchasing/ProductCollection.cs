// Stand-in for Unity IAP (UnityEngine.Purchasing): only what CompleteProject.Purchaser calls.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class ProductCollection
    {
        readonly List<Product> list;

        internal ProductCollection(List<Product> _list)
        {
            list = _list;
        }

        // null when no product has this id
        public Product WithID(string id)
        {
            foreach (Product product in list)
            {
                if (product.definition.id == id)
                {
                    return product;
                }
            }
            return null;
        }
    }
}
