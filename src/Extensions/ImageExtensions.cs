using UnityEngine;
using UnityEngine.UI;

namespace Terminus.Extensions
{
    public static class ImageExtensions
    {
        /// <summary>
        /// Shows the sprite; a null sprite leaves the image empty.
        /// </summary>
        public static Image SetSprite(this Image image, Sprite sprite)
        {
            image.sprite = sprite;
            return image;
        }
    }
}
