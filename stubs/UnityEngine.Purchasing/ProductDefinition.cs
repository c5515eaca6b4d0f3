// Stand-in for Unity IAP (UnityEngine.Purchasing): only what CompleteProject.Purchaser calls.
namespace UnityEngine.Purchasing
{
    public class ProductDefinition
    {
        public string id { get; private set; }

        internal ProductDefinition(string _id)
        {
            id = _id;
        }
    }
}
