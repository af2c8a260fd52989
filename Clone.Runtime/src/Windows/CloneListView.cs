/*
 * Rebuilds a scrolling list on each Fill call. Fill clears the old clones, makes sure a ScrollRect
 * and a viewport mask exist, clones the template once per element, and places the clones in a
 * column, a row or a grid. It then sizes content to fit, scrolls back to the start, and only after
 * that passes each clone and its index to the bind callback. ScrollToEnd and ScrollToPage move
 * content afterwards and rely on the anchors and pivots the last layout set. The clones stay in
 * mItems until the next Clear.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime.Windows
{
    // Data-bound scrolling list: one item prefab (or the scene's template child)
    // is cloned per element and laid out by orientation.
    public class CloneListView : MonoBehaviour
    {
        /// <summary>
        /// Parent of every clone; each layout rewrites its anchors, pivot and sizeDelta, so values
        /// set in the editor do not survive a Fill.
        /// </summary>
        public RectTransform content;
        public RectTransform viewport;
        public int orientation;            // 0=vertical 1=horizontal
        public float padLeft, padRight, padTop, padBottom, spacing;
        public int gravity = 1;             // 3=fill end
        public bool reverse;
        /// <summary>
        /// Negative means grid columns are separated by spacing; zero or more replaces only the
        /// horizontal gap between grid cells, while rows still use spacing.
        /// </summary>
        public float groupSpacing = -1f;
        /// <summary>
        /// Caps the grid column count when positive; otherwise the column count comes from the
        /// viewport width alone.
        /// </summary>
        public int maxCellsPerGroup = -1;
        public GameObject itemTemplate;      // inactive scene child; cloned per item
        public string itemPrefabName;        // alternative: load this item prefab
        public bool isGrid;

        /// <summary>
        /// Owned clones, destroyed by Clear; the template itself is never put here.
        /// </summary>
        private readonly List<GameObject> mItems = new List<GameObject>();
        private ScrollRect mScroll;

        public IReadOnlyList<GameObject> Items { get { return mItems; } }
        public int Count { get { return mItems.Count; } }
        public bool Vertical { get { return orientation == 0; } }

        /// <summary>
        /// A scene template wins over a prefab name; null when neither is set, which makes Fill log
        /// a warning and stop with an empty list.
        /// </summary>
        private GameObject Template
        {
            get
            {
                if (itemTemplate != null) return itemTemplate;
                if (!string.IsNullOrEmpty(itemPrefabName)) return WindowRegistry.Prefab(itemPrefabName);
                return null;
            }
        }

        /// <summary>
        /// An existing ScrollRect is reused as is; only one created here gets content, viewport,
        /// direction from orientation, clamping and sensitivity. In both cases the viewport gets a
        /// RectMask2D unless it already has some mask.
        /// </summary>
        private void EnsureScroll()
        {
            if (mScroll != null) return;
            mScroll = GetComponent<ScrollRect>();
            if (mScroll == null)
            {
                mScroll = gameObject.AddComponent<ScrollRect>();
                mScroll.content = content;
                mScroll.viewport = viewport;
                mScroll.horizontal = !Vertical;
                mScroll.vertical = Vertical;
                mScroll.movementType = ScrollRect.MovementType.Clamped;
                mScroll.scrollSensitivity = 30f;
            }
            if (viewport != null && viewport.GetComponent<RectMask2D>() == null
                && viewport.GetComponent<Mask>() == null)
                viewport.gameObject.AddComponent<RectMask2D>();
        }

        public void Clear()
        {
            foreach (var item in mItems)
                if (item != null) Destroy(item);
            mItems.Clear();
        }

        // bind(item, index) is invoked after the item exists so the caller can
        // fill text/sprites/buttons — the analogue of the adapter's bindView.
        public void Fill(int count, Action<GameObject, int> bind)
        {
            // Clearing first makes a repeated Fill replace the list rather than append to it, even
            // when the template check below then fails.
            Clear();
            EnsureScroll();
            GameObject tpl = Template;
            if (tpl == null || content == null)
            {
                Debug.LogWarning("[Clone windows] list " + name
                    + ": no item template / content (prefab '" + itemPrefabName + "')");
                return;
            }
            // Keeps the scene template hidden so it never shows as an extra row; each clone is
            // activated on its own below.
            if (itemTemplate != null) itemTemplate.SetActive(false);

            RectTransform trt = (RectTransform)tpl.transform;
            // A rect of zero or less falls back to sizeDelta, so a template that has not been laid
            // out yet still gives a usable cell size.
            float w = trt.rect.width, h = trt.rect.height;
            if (w <= 0f) w = trt.sizeDelta.x;
            if (h <= 0f) h = trt.sizeDelta.y;
            // With no viewport, the list's own rect stands in as the visible area for grid columns
            // and horizontal fill-end.
            float vpW = viewport != null ? viewport.rect.width : ((RectTransform)transform).rect.width;
            float vpH = viewport != null ? viewport.rect.height : ((RectTransform)transform).rect.height;

            var created = new List<GameObject>();
            for (int n = 0; n < count; n++)
            {
                GameObject item = itemTemplate != null
                    ? Instantiate(itemTemplate, content, false)
                    : ImportedLayout.Spawn(tpl, content);
                item.name = tpl.name;
                item.SetActive(true);
                created.Add(item);
            }

            // isGrid takes precedence over orientation.
            if (isGrid) LayoutGrid(created, w, h, vpW, vpH);
            else if (Vertical) LayoutVertical(created, h);
            else LayoutHorizontal(created, w, vpW);

            // Binding runs after layout and after the content reset, so the callback sees final
            // positions and may still adjust a clone.
            mItems.AddRange(created);
            content.anchoredPosition = Vector2.zero;
            if (bind != null)
                for (int n = 0; n < created.Count; n++) bind(created[n], n);
        }

        /// <summary>
        /// Stretches each row to the content width minus the side padding. For example, with padTop
        /// 10, h 50 and spacing 5, three rows start at 10, 65 and 120, y ends at 175, and the
        /// height is 170 plus padBottom.
        /// </summary>
        private void LayoutVertical(List<GameObject> items, float h)
        {
            content.anchorMin = new Vector2(0f, 1f);
            content.anchorMax = new Vector2(1f, 1f);
            content.pivot = new Vector2(0.5f, 1f);
            float y = padTop;
            foreach (var item in items)
            {
                RectTransform rt = (RectTransform)item.transform;
                rt.anchorMin = new Vector2(0f, 1f);
                rt.anchorMax = new Vector2(1f, 1f);
                rt.pivot = new Vector2(0.5f, 1f);
                rt.offsetMin = new Vector2(padLeft, 0f);
                rt.offsetMax = new Vector2(-padRight, 0f);
                rt.sizeDelta = new Vector2(rt.sizeDelta.x, h);
                rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, -y);
                y += h + spacing;
            }
            // An empty list keeps only the top and bottom padding as its height.
            float total = items.Count > 0 ? y - spacing + padBottom : padTop + padBottom;
            content.sizeDelta = new Vector2(0f, total);
        }

        /// <summary>
        /// reverse anchors content and items to the right edge and mirrors x through sign, so the
        /// starting padding becomes padRight and the trailing one padLeft.
        /// </summary>
        private void LayoutHorizontal(List<GameObject> items, float w, float viewW)
        {
            float ax = reverse ? 1f : 0f;
            content.anchorMin = new Vector2(ax, 0f);
            content.anchorMax = new Vector2(ax, 1f);
            content.pivot = new Vector2(ax, 0.5f);
            float sign = reverse ? -1f : 1f;
            float x = reverse ? padRight : padLeft;
            foreach (var item in items)
            {
                RectTransform rt = (RectTransform)item.transform;
                rt.anchorMin = new Vector2(ax, 0f);
                rt.anchorMax = new Vector2(ax, 1f);
                rt.pivot = new Vector2(ax, 0.5f);
                rt.offsetMin = new Vector2(0f, padBottom);
                rt.offsetMax = new Vector2(0f, -padTop);
                rt.sizeDelta = new Vector2(w, rt.sizeDelta.y);
                rt.anchoredPosition = new Vector2(sign * x, rt.anchoredPosition.y);
                x += w + spacing;
            }
            float total = items.Count > 0 ? x - spacing + (reverse ? padLeft : padRight) : padLeft + padRight;
            // The content is never narrower than the viewport, which keeps a short row from
            // scrolling.
            content.sizeDelta = new Vector2(Mathf.Max(total, viewW), 0f);
            // For example, with viewW 600 and total 400, every item moves 200 toward the far edge
            // (negative when reverse), so the run ends flush with the viewport.
            if (gravity == 3 && total < viewW)
                // fill-end: shift the run to the viewport's far edge
                foreach (var item in items)
                    ((RectTransform)item.transform).anchoredPosition += new Vector2(sign * (viewW - total), 0f);
        }

        /// <summary>
        /// ForceUpdateCanvases makes the rects reflect the latest layout. A top-pivoted vertical
        /// content scrolls down by a positive y, and a horizontal one moves left by the overflow
        /// (right when reverse). Both are clamped at zero when the content fits.
        /// </summary>
        public void ScrollToEnd()
        {
            if (content == null || viewport == null) return;
            Canvas.ForceUpdateCanvases();
            if (Vertical)
                content.anchoredPosition = new Vector2(0f, Mathf.Max(0f, content.rect.height - viewport.rect.height));
            else
            {
                float max = Mathf.Max(0f, content.rect.width - viewport.rect.width);
                content.anchoredPosition = new Vector2(reverse ? max : -max, 0f);
            }
        }

        /// <summary>
        /// Horizontal only. For example, with padLeft 20, pageStep 300 and index 2, x is -620. The
        /// value is not clamped to the content width.
        /// </summary>
        public void ScrollToPage(int index, float pageStep)
        {
            if (content == null || Vertical) return;
            float x = (reverse ? 1f : -1f) * ((reverse ? padRight : padLeft) + index * pageStep);
            content.anchoredPosition = new Vector2(x, 0f);
        }

        /// <summary>
        /// Cells are top-left anchored and fixed at the template size. For example, with viewW 500,
        /// padLeft and padRight 10, cellW 100 and gap 20, (500-20+20)/120 = 4.16, giving 4 columns.
        /// At least one column is kept even when the cell is wider than the viewport.
        /// </summary>
        private void LayoutGrid(List<GameObject> items, float cellW, float cellH, float viewW, float viewH)
        {
            float gap = groupSpacing >= 0f ? groupSpacing : spacing;
            int cols = Mathf.Max(1, Mathf.FloorToInt((viewW - padLeft - padRight + gap) / (cellW + gap)));
            if (maxCellsPerGroup > 0) cols = Mathf.Min(cols, maxCellsPerGroup);
            content.anchorMin = new Vector2(0f, 1f);
            content.anchorMax = new Vector2(1f, 1f);
            content.pivot = new Vector2(0.5f, 1f);
            for (int i = 0; i < items.Count; i++)
            {
                int row = i / cols, col = i % cols;
                RectTransform rt = (RectTransform)items[i].transform;
                rt.anchorMin = rt.anchorMax = new Vector2(0f, 1f);
                rt.pivot = new Vector2(0f, 1f);
                rt.sizeDelta = new Vector2(cellW, cellH);
                rt.anchoredPosition = new Vector2(padLeft + col * (cellW + gap), -(padTop + row * (cellH + spacing)));
            }
            // For example, 9 items in 4 columns give 3 rows, so the height is
            // padTop+padBottom+3*cellH+2*spacing. With no items the height is just the padding.
            int rows = Mathf.CeilToInt(items.Count / (float)cols);
            content.sizeDelta = new Vector2(0f, padTop + padBottom + (rows > 0 ? rows * cellH + (rows - 1) * spacing : 0f));
        }
    }
}
