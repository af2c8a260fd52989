using UnityEngine;
using UI = UnityEngine.UI;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// UIRedeemWindow's icon loader. The scripts assign the sprite and then
    /// FIT the frame to it, because the icons are not square.
    /// </summary>
    public static class RedeemIcon
    {
        /// <summary>UIRedeemWindow.prefab's atlas name.</summary>
        public const string AtlasName = "RedeemWindowAtlas";

        static UI.Image ImageOf(GameObject icon) =>
            icon != null ? icon.GetComponent<UI.Image>() : null;

        /// <summary>
        /// The size is recorded only the first time, so repeated fits never shrink from an earlier
        /// fitted size.
        /// </summary>
        static RedeemIconOrigin Record(UI.Image image)
        {
            var origin = image.GetComponent<RedeemIconOrigin>();
            if (origin == null) origin = image.gameObject.AddComponent<RedeemIconOrigin>();
            if (!origin.set)
            {
                var size = image.rectTransform.sizeDelta;
                origin.x = size.x;
                origin.y = size.y;
                origin.set = true;
            }
            return origin;
        }

        /// <summary>
        /// Sets the sprite found by name and fits the frame. A miss logs a
        /// `RedeemWindowAtlas/...` <c>LogError</c> and leaves the image untouched.
        /// </summary>
        public static bool LoadAtlasIcon(GameObject icon, string spriteName)
        {
            UI.Image image = ImageOf(icon);
            if (image == null) return false;
            // Recorded before the sprite lookup, so the original size is stored even when the
            // sprite is missing.
            Record(image);

            Sprite sprite = WindowRegistry.FindSprite(spriteName);
            if (sprite == null)
            {
                Debug.LogError("[Clone redeem] no icon " + AtlasName + "/" + spriteName);
                return false;
            }
            image.sprite = sprite;
            Resize(image);
            return true;
        }

        /// <summary>
        /// Keep the matching side, derive the other from the sprite's own
        /// pixel ratio: square pins to the smaller side, landscape keeps the
        /// width, portrait keeps the height.
        /// </summary>
        public static void Resize(UI.Image image)
        {
            if (image == null || image.sprite == null) return;
            var origin = Record(image);

            // The sprite's pixel rectangle gives the aspect ratio.
            Vector2 pixels = image.sprite.rect.size;
            if (Mathf.Approximately(pixels.x, pixels.y))
            {
                // Example: frame 100x80 with a square sprite becomes 80x80.
                float side = Mathf.Min(origin.x, origin.y);
                image.rectTransform.sizeDelta = new Vector2(side, side);
            }
            else if (pixels.x > pixels.y)
                image.rectTransform.sizeDelta =
                    new Vector2(origin.x, origin.x * (pixels.y / pixels.x));
            else
                image.rectTransform.sizeDelta =
                    new Vector2(origin.y * (pixels.x / pixels.y), origin.y);
        }

        /// <summary>
        /// Tint an icon. A missing image is a no-op rather than an exception.
        /// </summary>
        public static void SetColor(GameObject icon, Color color)
        {
            var image = ImageOf(icon);
            if (image != null) image.color = color;
        }
    }

    /// <summary>
    /// The authored frame size, recorded once on the icon's own object so
    /// repeated fits always start from the original size.
    /// </summary>
    internal sealed class RedeemIconOrigin : MonoBehaviour
    {
        public float x;
        public float y;
        /// <summary>
        /// Marks that x and y hold the authored size, so a recorded size of 0 is not measured
        /// again.
        /// </summary>
        public bool set;
    }
}
