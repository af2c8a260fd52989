/*
 * Loads the prop icon sprite named "props_" plus the prop id from WindowRegistry into the host's
 * image, and hides the image when no sprite exists. The image is sized to the sprite's pixel size,
 * then scaled to fit this component's rect.
 */
using Clone.Core;
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// 道具图标组件（源 <c>UIPropIcon.lua</c>）。
    /// 按道具号加载贴图；找不到贴图时隐藏 image（源 <c>image:SetActive(false)</c>）。
    /// </summary>
    [PortOf("UIPropIcon.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIPropIcon : MonoBehaviour
    {
        /// <summary> lua <c>LoadPropIcon(propId)</c>。 </summary>
        public void LoadPropIcon(int propId)
        {
            var host = LuaHost.Of(this);
            var image = host.Obj<Image>("image");
            if (image == null) return;
            var sprite = WindowRegistry.FindSprite("props_" + propId.ToString());
            // A missing sprite returns before the piece overlay and the sizing steps.
            if (sprite == null)
            {
                image.gameObject.SetActive(false);
                return;
            }
            image.gameObject.SetActive(true);
            image.sprite = sprite;

            // 残片特效关掉
            var piece = host.Go("goPiece");
            if (piece != null) piece.SetActive(false);
            FitSize(image, sprite);
        }

        // 关掉 rtEffContainer 后加载图标
        public void AloneLoadImage(int propId)
        {
            var host = LuaHost.Of(this);
            var rt = host.Go("rtEffContainer");
            // Differs from LoadPropIcon only in hiding rtEffContainer first.
            if (rt != null) rt.SetActive(false);
            LoadPropIcon(propId);
        }

        // 按源图尺寸摆放，再按容器等比缩放：取较窄一边的比例，避免压成椭圆
        void FitSize(Image image, Sprite sprite)
        {
            var rect = (RectTransform)transform;
            var src = sprite.rect;
            // A 100×50 container and a 200×200 sprite give min(0.5, 0.25) = 0.25, so the image
            // becomes 50×50 on screen and fits both sides.
            var scale = Mathf.Min(rect.rect.width / src.width, rect.rect.height / src.height);
            // A zero-size container or sprite gives 0, NaN or infinity, and each falls back to a
            // scale of 1.
            if (scale <= 0 || float.IsNaN(scale) || float.IsInfinity(scale)) scale = 1f;
            var rt = (RectTransform)image.transform;
            rt.sizeDelta = new Vector2(src.width, src.height);
            rt.localScale = Vector3.one * scale;
        }
    }
}
