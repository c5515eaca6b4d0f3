using UnityEngine;
using UnityEngine.Purchasing;

namespace CompleteProject
{
    /// <summary>
    /// Unity IAP front: configures "remove_ad" (non-consumable) and every id_Pay of Core.listPayId
    /// (consumable), starts purchases by id and hands completed ones to Core.StoreBuySuccess.
    /// The bought "remove_ad" is kept in PlayerPrefs, so it holds across starts.
    /// </summary>
    public class Purchaser : MonoBehaviour, IStoreListener
    {
        const string REMOVE_AD_ID = "remove_ad";    // покупка отключения рекламы
        const string REMOVE_AD_KEY = "remove_ad";   // ключ PlayerPrefs: 1 = реклама отключена

        // контроллер магазина, есть только после успешной инициализации
        static IStoreController storeController;

        void Start()
        {
            // Start, not Awake: Core sets its instance in Awake, and listPayId is read here.
            if (storeController == null)
            {
                InitializePurchasing();
            }
        }

        void InitializePurchasing()
        {
            ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            builder.AddProduct(REMOVE_AD_ID, ProductType.NonConsumable);

            // покупки вращений
            if (Core.GetInstance() != null)
            {
                foreach (BuyData _buyData in Core.GetInstance().listPayId)
                {
                    if (string.IsNullOrEmpty(_buyData.id_Pay) == false && _buyData.id_Pay != REMOVE_AD_ID)
                    {
                        builder.AddProduct(_buyData.id_Pay, ProductType.Consumable);
                    }
                }
            }

            UnityPurchasing.Initialize(this, builder);
        }

        // начать покупку по идентификатору
        public static void BuyProductID(string productId)
        {
            if (storeController == null)
            {
                Debug.Log("Purchaser: BuyProductID " + productId + " failed, store not initialized");
                return;
            }

            Product product = storeController.products.WithID(productId);
            if (product == null || product.availableToPurchase == false)
            {
                Debug.Log("Purchaser: BuyProductID " + productId + " failed, product unknown or not on sale");
                return;
            }

            storeController.InitiatePurchase(product);
        }

        // куплено ли отключение рекламы
        public static bool IsAdRemoved()
        {
            return PlayerPrefs.GetInt(REMOVE_AD_KEY, 0) == 1;
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            storeController = controller;
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Debug.Log("Purchaser: initialize failed, " + error);
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            string id = args.purchasedProduct.definition.id;

            if (id == REMOVE_AD_ID)
            {
                PlayerPrefs.SetInt(REMOVE_AD_KEY, 1);
                PlayerPrefs.Save();

                // баннер, уже показанный, убираем сразу
                if (GoogleAdMobManager.GetInstance() != null)
                {
                    GoogleAdMobManager.GetInstance().BannerHide();
                }
            }

            if (Core.GetInstance() != null)
            {
                Core.GetInstance().StoreBuySuccess(id);
            }

            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            Debug.Log("Purchaser: purchase " + product.definition.id + " failed, " + failureReason);
        }
    }
}
