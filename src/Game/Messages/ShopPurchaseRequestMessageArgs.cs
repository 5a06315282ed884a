/*
 * Payload asking to buy one shop product, identified by its product id.
 */
namespace Terminus.Game.Messages
{
    public sealed class ShopPurchaseRequestMessageArgs : MessageArgs
    {
        public ShopPurchaseRequestMessageArgs(string productId)
        {
            ProductId = productId;
        }

        public string ProductId { get; }
    }
}
