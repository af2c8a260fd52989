/*
 * Builds uGUI pieces in code using one coordinate rule: anchor and pivot at the parent's top-left,
 * with x measured to the right and y measured downward. Node and Place form the base; Pic adds an
 * Image, Label adds right-to-left aware TMP text, and Btn combines both with a click listener.
 * Circle draws a round sprite, Clear removes all children, and the colour fields give shared
 * tints.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Clone.Runtime.Windows
{
    /// Small layout helpers so the two Daily P1 popups share consistent
    /// top-left positioning with the rest of this codebase's windows.
    public static class DailyRewardsUi
    {
        public const float DefaultLabelDy = -2f;

        public static readonly Color Gold   = new Color(1f, 0.82f, 0.28f, 1f);
        public static readonly Color Cream  = new Color(1f, 0.96f, 0.84f, 1f);
        public static readonly Color Warn   = new Color(1f, 0.55f, 0.25f, 1f);
        public static readonly Color Good   = new Color(0.55f, 0.95f, 0.55f, 1f);
        public static readonly Color Dim    = new Color(1f, 1f, 1f, 0.45f);

        public static RectTransform Node(Transform parent, string name,
                                         float x, float y, float w, float h)
        {
            // The node takes the parent's layer, so it renders and raycasts on the same layer.
            var go = new GameObject(name, typeof(RectTransform))
                     { layer = parent.gameObject.layer };
            var rt = (RectTransform)go.transform;
            rt.SetParent(parent, false);
            Place(rt, x, y, w, h);
            return rt;
        }

        public static void Place(RectTransform rt, float x, float y, float w, float h)
        {
            rt.anchorMin = new Vector2(0f, 1f);
            rt.anchorMax = new Vector2(0f, 1f);
            rt.pivot = new Vector2(0f, 1f);
            // y is negated so callers pass a downward distance: Place(rt, 4, 73.5, 84, 21) puts
            // the top-left corner 4 to the right and 73.5 below the parent's top-left.
            rt.anchoredPosition = new Vector2(x, -y);
            rt.sizeDelta = new Vector2(w, h);
        }

        public static RectTransform Stretch(Transform parent, string name)
        {
            // The placement from Node is replaced by full-stretch anchors with zero offsets, so
            // the node matches the parent's size.
            var rt = Node(parent, name, 0f, 0f, 0f, 0f);
            rt.anchorMin = Vector2.zero;
            rt.anchorMax = Vector2.one;
            rt.offsetMin = Vector2.zero;
            rt.offsetMax = Vector2.zero;
            return rt;
        }

        public static Image Pic(Transform parent, string name, string sprite,
                                float x, float y, float w, float h,
                                Color? tint = null, bool sliced = false, bool raycast = false)
        {
            var rt = Node(parent, name, x, y, w, h);
            var img = rt.gameObject.AddComponent<Image>();
            // A null name skips the lookup and leaves a plain tinted rectangle; a name that
            // FindSprite cannot resolve also leaves the sprite null.
            var s = sprite != null ? WindowRegistry.FindSprite(sprite) : null;
            img.sprite = s;
            // Sliced mode is used only when a sprite was found and sliced was requested.
            img.type = (s != null && sliced) ? Image.Type.Sliced : Image.Type.Simple;
            img.color = tint ?? Color.white;
            // Off by default, so decorative images do not catch clicks meant for what lies under
            // them.
            img.raycastTarget = raycast;
            return img;
        }

        public static TMP_Text Label(Transform parent, string name, string text,
                                     float x, float y, float w, float h,
                                     float size, Color color,
                                     TextAlignmentOptions align,
                                     TMP_FontAsset font, bool wrap = true)
        {
            var rt = Node(parent, name, x, y, w, h);
            var tmp = rt.gameObject.AddComponent<RTLTMPro.RTLTextMeshPro>();
            if (font != null) tmp.font = font;
            tmp.fontSize = size;
            tmp.color = color;
            tmp.alignment = align;
            tmp.enableWordWrapping = wrap;
            // Overflow lets text run past the rect instead of being cut off.
            tmp.overflowMode = TextOverflowModes.Overflow;
            // Labels never catch clicks, so a button's label leaves the click to the button image.
            tmp.raycastTarget = false;
            tmp.PreserveNumbers = true;
            // Null text becomes an empty label.
            tmp.text = text ?? "";
            return tmp;
        }

        /// <param name="labelDy">Vertical offset of the label inside the
        /// button. 0 centres it.</param>
        public static Button Btn(Transform parent, string name, string sprite,
                                 string label, float x, float y, float w, float h,
                                 float size, TMP_FontAsset font, UnityAction onClick,
                                 Color? tint = null, float labelDy = -2f)
        {
            var img = Pic(parent, name, sprite, x, y, w, h, tint, raycast: true);
            var btn = img.gameObject.AddComponent<Button>();
            btn.targetGraphic = img;
            if (onClick != null) btn.onClick.AddListener(onClick);
            if (!string.IsNullOrEmpty(label))
            {
                // The label fills the button's rect with centred alignment.
                var t = Label(img.transform, "Text", label, 0f, 0f, w, h, size,
                              Color.white, TextAlignmentOptions.Center, font, wrap: false);
                // Unlike in Place, y is not negated here, so a positive labelDy raises the label:
                // ButtonLabelDy of 3 lifts it 3 units, and the default of -2 lowers it 2.
                t.rectTransform.anchoredPosition = new Vector2(0f, labelDy);
            }
            return btn;
        }

        /// The only programmatically drawn art left: there is no circle asset.
        public static Sprite Circle(int px = 32)
        {
            var tex = new Texture2D(px, px, TextureFormat.RGBA32, false) { hideFlags = HideFlags.HideAndDontSave };
            tex.filterMode = FilterMode.Bilinear; tex.wrapMode = TextureWrapMode.Clamp;
            // For px 32 the radius is 15 and the centre is 15.5, the middle of the pixel grid.
            float r = px * 0.5f - 1f;
            var center = new Vector2(px * 0.5f - 0.5f, px * 0.5f - 0.5f);
            for (int y = 0; y < px; y++)
            {
                for (int x = 0; x < px; x++)
                {
                    float d = Vector2.Distance(new Vector2(x, y), center);
                    // For px 32, alpha is 1 up to a distance of 14.5 from the centre and 0 from
                    // 15.5 on, ramping linearly in between to give a one-pixel soft edge.
                    float a = Mathf.Clamp01(r - d + 0.5f); // 1px AA edge
                    tex.SetPixel(x, y, new Color(1f, 1f, 1f, a));
                }
            }
            // Apply uploads the pixels set above; without it the texture keeps its initial
            // contents.
            tex.Apply();
            // The sprite uses 100 pixels per unit and a centred pivot.
            var sprite = Sprite.Create(tex, new Rect(0f, 0f, px, px), new Vector2(0.5f, 0.5f), 100f);
            sprite.hideFlags = HideFlags.HideAndDontSave;
            return sprite;
        }

        /// Walks the children backwards and hides each one at once, since
        /// Destroy itself is deferred to the end of the frame.
        public static void Clear(Transform parent)
        {
            for (int i = parent.childCount - 1; i >= 0; i--)
            {
                var go = parent.GetChild(i).gameObject;
                go.SetActive(false);
                // DestroyImmediate is used outside play mode, where Destroy is not allowed.
                // Walking from the last index keeps the remaining indices valid while immediate
                // destroys shrink the child list.
                if (Application.isPlaying) UnityEngine.Object.Destroy(go);
                else UnityEngine.Object.DestroyImmediate(go);
            }
        }
    }
}
