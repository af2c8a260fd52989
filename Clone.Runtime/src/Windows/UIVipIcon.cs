using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime.Windows
{
    /// <summary>Port of UIVipIcon.lua — the VIP-level badge, a widget on a
    /// host.</summary>
    [PortOf("UIVipIcon.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIVipIcon : MonoBehaviour
    {
        // Levels start showing their VIP effect at level 6, one high-level
        // effect each in order (highEffObj 1, 2, 3, …).
        public const int FirstEffectLevel = 6;

        /// <summary>Show the badge for <c>level</c>: the "img_vip&lt;n&gt;" sprite,
        /// or "img_vip_def" when there is none, fitted to the host, plus the
        /// level's effect unless hideEff; zeroHide hides a level-0 badge.</summary>
        public void LoadVipIcon(int level, bool hideEff = false, bool zeroHide = false)
        {
            // Only level 0 together with zeroHide hides the badge; any other call shows it again.
            if (level == 0 && zeroHide) { gameObject.SetActive(false); return; }
            gameObject.SetActive(true);
            LuaHost host = LuaHost.Of(this);
            // clear every high-level effect; the right one is switched back
            // on below.
            foreach (GameObject o in host.GoArray("highEffObj"))
                if (o) o.SetActive(false);
            Image image = host.Obj<Image>("image");
            if (image == null) return;
            // A level with no sprite of its own falls back to the default art; with neither, the
            // image is left unchanged.
            Sprite sprite = WindowRegistry.FindSprite("img_vip" + level) ?? WindowRegistry.FindSprite("img_vip_def");
            if (sprite == null) return;
            image.sprite = sprite;
            FitSize(host, image, sprite);
            if (hideEff) return;
            if (level < FirstEffectLevel) return;
            LoadEff(host, image, sprite, level);
        }

        /// <summary>Sizes the image and the effect container to the sprite and
        /// scales both to fit inside the host (scale 1 when that is not
        /// possible).</summary>
        static void FitSize(LuaHost host, Image image, Sprite sprite)
        {
            image.gameObject.SetActive(true);
            RectTransform host0 = (RectTransform)host.transform;
            Rect r = sprite.rect;
            // The smaller ratio keeps the whole sprite inside the host, e.g. a 100x50 sprite in an
            // 80x80 host scales by 0.8.
            float fit = Mathf.Min(host0.rect.width / r.width, host0.rect.height / r.height);
            // A host of zero size, or a sprite with no width or height, gives a ratio of 0, NaN or
            // infinity; scale 1 is used then.
            if (fit <= 0f || float.IsNaN(fit) || float.IsInfinity(fit)) fit = 1f;
            Vector2 size = new Vector2(r.width, r.height);
            RectTransform imageRect = (RectTransform)image.transform;
            imageRect.sizeDelta = size;
            imageRect.localScale = Vector3.one * fit;
            GameObject effContainer = host.Go("rtEffContainer");
            if (effContainer != null)
            {
                RectTransform e = (RectTransform)effContainer.transform;
                // The container copies the image's size and scale so the effect covers the art
                // exactly.
                e.sizeDelta = size;
                e.localScale = Vector3.one * fit;
            }
        }

        /// <summary>Render the level's effect instead of the level art: level 6
        /// maps to highEffObj[0], higher levels beyond the list use the last one.
        /// The art is hidden while the effect plays; with no effect the
        /// container is hidden and the art stays.</summary>
        static void LoadEff(LuaHost host, Image image, Sprite sprite, int level)
        {
            GameObject effContainer = host.Go("rtEffContainer");
            var objs = host.GoArray("highEffObj");
            int idx = level - FirstEffectLevel;
            // Levels past the end of the list use the last effect; with 3 effects, levels 8 and up
            // all use index 2.
            if (idx > objs.Count - 1) idx = objs.Count - 1;
            // With an empty list idx is -1, so there is no effect and the art stays.
            GameObject effObj = (idx >= 0 && idx < objs.Count) ? objs[idx] : null;
            if (effObj == null)
            {
                if (effContainer != null) effContainer.SetActive(false);
                return;
            }
            effObj.SetActive(true);
            if (effContainer != null) effContainer.SetActive(true);
            image.gameObject.SetActive(false);
        }
    }
}
