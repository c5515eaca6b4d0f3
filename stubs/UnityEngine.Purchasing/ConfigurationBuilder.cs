// Stand-in for Unity IAP (UnityEngine.Purchasing): only what CompleteProject.Purchaser calls.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class ConfigurationBuilder
    {
        // ids of the products added, in order; the type is not kept, the stand-in treats all alike
        internal readonly List<string> productIds = new List<string>();

        private ConfigurationBuilder()
        {
        }

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            if (productIds.Contains(id) == false)
            {
                productIds.Add(id);
            }
            return this;
        }
    }
}
