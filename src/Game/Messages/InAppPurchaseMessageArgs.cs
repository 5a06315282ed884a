/*
 * Wraps a Unity IAP Product and a success flag, exposing its id and metadata with fallbacks for
 * missing data; it does not derive from MessageArgs.
 */
using Terminus.Extensions;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Terminus.Game.Messages
{
    public sealed class InAppPurchaseMessageArgs
    {
        public Product Product { get; }

        public string ProductId { get; private set; }

        public bool IsProductMetadataAvailable => Product.metadata != null;

        public string IsoCurrencyCode => Product.metadata?.isoCurrencyCode;

        /// <summary>
        /// Reads zero when the product has no metadata.
        /// </summary>
        public decimal LocalizedPrice => Product.metadata?.localizedPrice ?? decimal.Zero;

        public bool IsSuccess { get; }

        public InAppPurchaseMessageArgs(Product product, bool isSuccess)
        {
            Product = product;
            IsSuccess = isSuccess;

            // The product must not be null, because its definition is read directly; a missing
            // definition or empty id becomes Undefined.
            ProductId = product.definition?.id;
            if (ProductId.IsNullOrEmpty())
            {
                ProductId = "Undefined";
            }

            // Missing metadata is only logged as an error; construction still succeeds, with the
            // currency code reading null and the price zero.
            if (!IsProductMetadataAvailable)
            {
                Debug.LogError("Product " + ProductId + " have no metadata!");
            }
        }
    }
}
