// Stand-in for Unity IAP (UnityEngine.Purchasing): only what CompleteProject.Purchaser calls.
namespace UnityEngine.Purchasing
{
    public class StandardPurchasingModule
    {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        private StandardPurchasingModule()
        {
        }

        public static StandardPurchasingModule Instance()
        {
            return instance;
        }
    }
}
