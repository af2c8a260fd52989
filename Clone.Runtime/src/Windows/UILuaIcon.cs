using Clone.Core.App.Numbers;
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// Source: Assets/Scripts/Windows/UILuaIcon.lua
    ///
    /// An icon Image that loads a level sprite by name and resizes itself to the
    /// sprite's aspect within the size it had in the prefab.
    /// </summary>
    [PortOf("UILuaIcon.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UILuaIcon : MonoBehaviour
    {
        private Image image;

        // The size the prefab gave the image, recorded once.
        private float mOriginX = -1f;
        private float mOriginY = -1f;
        private bool mInit;

        public Image Image
        {
            get { EnsureInit(); return image; }
        }

        private void EnsureInit()
        {
            // The flag is set before the lookup, so a missing host or image is not looked up
            // again.
            if (mInit) { return; }
            mInit = true;
            LuaHost host = LuaHost.Of(this);
            image = (host != null) ? host.Obj<Image>("image") : null;
        }

        private void Awake()
        {
            EnsureInit();
            if (image != null)
            {
                RecordOriginSize();
            }
        }

        private void RecordOriginSize()
        {
            // -1 marks unrecorded; once both sizes are set they never change, so later resizes
            // keep the prefab size as the bound.
            if (mOriginX >= 0f && mOriginY >= 0f)
            {
                return;
            }
            Vector2 size = image.rectTransform.sizeDelta;
            mOriginX = size.x;
            mOriginY = size.y;
        }

        /// <summary>
        /// Shows the icon for the given gold give level, falling back to level 5's
        /// icon when no sprite exists for that level.
        /// </summary>
        public void LoadGoldGiveLevelIcon(int goldGiveLevel)
        {
            EnsureInit();
            gameObject.SetActive(true);
            // When even the level 5 sprite is missing, the old sprite and size stay while the
            // object is shown.
            if (!LoadSpriteIcon("img_zsLV" + goldGiveLevel))
            {
                LoadSpriteIcon("img_zsLV5");
            }
        }

        // False when the image or the sprite is missing.
        private bool LoadSpriteIcon(string name)
        {
            Sprite sprite = WindowRegistry.FindSprite(name);
            // A missing image returns false too, so the fallback load is tried and fails the same
            // way.
            if (image == null || sprite == null)
            {
                return false;
            }
            image.sprite = sprite;
            Resize();
            return true;
        }

        /// <summary>
        /// Fits the image to the sprite's aspect: square sprites take the shorter
        /// original edge, otherwise the longer side keeps its original length.
        /// </summary>
        private void Resize()
        {
            if (image == null || image.sprite == null)
            {
                return;
            }
            RecordOriginSize();

            Vector2 sourceSize = image.sprite.rect.size;
            // Example: a 200x100 sprite in a 100x80 origin becomes 100x50; a 50x100 sprite becomes
            // 40x80.
            if (sourceSize.x == sourceSize.y)
            {
                float edge = Mathf.Min(mOriginX, mOriginY);
                image.rectTransform.sizeDelta = new Vector2(edge, edge);
            }
            else if (sourceSize.x > sourceSize.y)
            {
                image.rectTransform.sizeDelta = new Vector2(mOriginX, mOriginX * (sourceSize.y / sourceSize.x));
            }
            else
            {
                image.rectTransform.sizeDelta = new Vector2(mOriginY * (sourceSize.x / sourceSize.y), mOriginY);
            }
        }
    }
}
