/*
 * Payload reporting how a shop purchase ended: the product id, a success flag and any trophies.
 */
using Terminus.Game.SaveLoad;

namespace Terminus.Game.Messages
{
    public sealed class ShopPurchaseResponseMessageArgs : MessageArgs
    {
        /// <summary>
        /// Trophies defaults to null, so a caller passing only the id and the flag leaves it null.
        /// </summary>
        public ShopPurchaseResponseMessageArgs(string productId, bool isSuccess, TrophyState[] trophies = null)
        {
            ProductId = productId;
            IsSuccess = isSuccess;
            Trophies = trophies;
        }

        public string ProductId { get; }

        public bool IsSuccess { get; }

        public TrophyState[] Trophies { get; }
    }
}
