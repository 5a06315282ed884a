/*
 * Connects the shop state to Unity IAP. InitializePurchasing registers every product priced in
 * real money as a consumable, and Unity later calls OnInitialized with the controller that
 * InitiatePurchase needs. A purchase attempted before that controller arrives fails at once;
 * otherwise the store's ProcessPurchase or OnPurchaseFailed callback sends the response. Instance
 * points at the live component from Awake until OnDestroy.
 */
using System.Linq;
using Terminus.Game.Messages;
using Terminus.Game.SaveLoad;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Terminus.Game.PlayFab
{
    /// <summary>
    /// Registers the shop's real-money products with the app store and buys them; every purchase ends with a
    /// ShopPurchaseResponse.
    /// </summary>
    public sealed class StoreListener : MonoBehaviour, IStoreListener
    {
        /// <summary>
        /// Null until OnInitialized runs, and it stays null if initialization fails.
        /// </summary>
        private IStoreController _controller;

        public static StoreListener Instance { get; private set; }

        private void Awake()
        {
            Instance = this;
        }

        private void OnDestroy()
        {
            // The static is cleared only when it still points here, so the Awake of a newer
            // instance is not undone.
            if (Instance == this)
            {
                Instance = null;
            }
        }

        public void InitializePurchasing(ShopState shop)
        {
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            // Products without a price or with a non-real-money price are skipped; Price?. keeps a
            // missing price from throwing.
            foreach (var product in shop.Products.Where(p => p.Price?.ShopCurrency == Core.Configs.ShopCurrency.RM))
            {
                builder.AddProduct(product.Id, ProductType.Consumable);
            }

            UnityPurchasing.Initialize(this, builder);
        }

        public void InitiatePurchase(string productId)
        {
            if (_controller == null)
            {
                Debug.LogError($"[StoreListener] store is not initialized, can't buy {productId}");
                MessageBus.ShopPurchaseResponse.Send(new ShopPurchaseResponseMessageArgs(productId, false));
                return;
            }

            _controller.InitiatePurchase(productId);
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            Debug.Log("[StoreListener] initialized");
            _controller = controller;
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Debug.LogError($"[StoreListener] initialization failed: {error}");
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            // Returning Complete tells Unity IAP the consumable is handled, so it is not delivered
            // again. The success reply carries no trophies.
            MessageBus.ShopPurchaseResponse.Send(new ShopPurchaseResponseMessageArgs(e.purchasedProduct.definition.id, true));
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
        {
            Debug.LogWarning($"[StoreListener] purchase of {product.definition.id} failed: {reason}");
            MessageBus.ShopPurchaseResponse.Send(new ShopPurchaseResponseMessageArgs(product.definition.id, false));
        }
    }
}
