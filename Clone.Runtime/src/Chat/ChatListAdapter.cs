using System.Collections;
using System.Collections.Generic;
using Clone.Runtime.Windows;
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime.Chat
{
    /// <summary>
    /// A chat list over a vertical <see cref="CloneListView"/>: it keeps the list's models, rebuilds the
    /// items when they change (every <see cref="IChatListItem"/> on an item gets its model), scrolls by
    /// item, and tells its handle where the list is scrolled to. Scroll offsets count down from the top
    /// of the content; the normalized position is 1 at the top and 0 at the bottom.
    /// </summary>
    public sealed class ChatListAdapter
    {
        private readonly CloneListView mView;
        private readonly List<object> mModels = new List<object>();
        private IChatListHandle mHandle;
        private ScrollRect mScroll;
        private bool mInit;
        /// <summary>Set while the adapter moves the list itself, so the move is not taken for a drag.</summary>
        private bool mMoving;

        private ChatListAdapter(CloneListView view)
        {
            mView = view;
        }

        public static ChatListAdapter Of(CloneListView view)
        {
            return new ChatListAdapter(view);
        }

        /// <summary>The list's item objects, in model order.</summary>
        public IReadOnlyList<GameObject> Items { get { return mView.Items; } }

        public void SetHandle(IChatListHandle handle)
        {
            mHandle = handle;
        }

        /// <summary>Builds the items once and starts listening to the scroll; models set before this are shown now.</summary>
        public void CheckInit()
        {
            if (mInit) return;
            mInit = true;
            Rebuild(false);
            mScroll = mView.GetComponent<ScrollRect>();
            if (mScroll != null) mScroll.onValueChanged.AddListener(OnScroll);
        }

        public int GetItemsCount()
        {
            return mModels.Count;
        }

        /// <summary>
        /// Replaces every model. With <paramref name="endEdgeStationary"/> the list keeps its distance
        /// from the bottom (a list that was at the bottom stays there), else from the top.
        /// </summary>
        public void ResetItems(IEnumerable models, bool endEdgeStationary = false)
        {
            mModels.Clear();
            foreach (object m in models) mModels.Add(m);
            Rebuild(endEdgeStationary);
        }

        public void ClearItem(bool endEdgeStationary)
        {
            mModels.Clear();
            Rebuild(endEdgeStationary);
        }

        public void InsertOneAtStart(object model, bool endEdgeStationary = false)
        {
            mModels.Insert(0, model);
            Rebuild(endEdgeStationary);
        }

        public void InsertOneAtEnd(object model)
        {
            mModels.Add(model);
            Rebuild(false);
        }

        public void RemoveOne(int index)
        {
            if (index < 0 || index >= mModels.Count) return;
            mModels.RemoveAt(index);
            Rebuild(false);
        }

        public void MoveOneAtStart(int index)
        {
            if (index <= 0 || index >= mModels.Count) return;
            object model = mModels[index];
            mModels.RemoveAt(index);
            mModels.Insert(0, model);
            Rebuild(false);
        }

        /// <summary>
        /// Scrolls so the item's point at <paramref name="itemPivot"/> (0 top, 1 bottom of the item) sits
        /// at <paramref name="viewportOffset"/> (0 top, 1 bottom of the viewport); 0.5/0.5 centres it.
        /// </summary>
        public void ScrollTo(int index, float viewportOffset = 0f, float itemPivot = 0f)
        {
            RectTransform rt = ItemRect(index);
            if (rt == null) return;
            SetOffset(ItemTop(rt) + itemPivot * rt.rect.height - viewportOffset * ViewportHeight);
        }

        /// <summary>Scrolls to the bottom over <paramref name="duration"/> seconds; 0 jumps there.</summary>
        public void SmoothScrollToBottom(float duration)
        {
            if (duration <= 0f || !mView.isActiveAndEnabled)
            {
                SetOffset(MaxOffset);
                return;
            }
            mView.StartCoroutine(Slide(duration));
        }

        private IEnumerator Slide(float duration)
        {
            float from = Offset;
            for (float t = 0f; t < duration; t += Time.unscaledDeltaTime)
            {
                SetOffset(Mathf.Lerp(from, MaxOffset, t / duration));
                yield return null;
            }
            SetOffset(MaxOffset);
        }

        /// <summary>
        /// How much of the item lies beyond the viewport's bottom, in item heights: 0 or less when its
        /// bottom edge is in view, 1 when the whole item is just below it.
        /// </summary>
        public double GetItemSignedVisibility(int index)
        {
            RectTransform rt = ItemRect(index);
            if (rt == null) return 0;
            float h = Mathf.Max(1f, rt.rect.height);
            return (ItemTop(rt) + rt.rect.height - (Offset + ViewportHeight)) / h;
        }

        // ---- layout ---------------------------------------------------------

        private RectTransform ItemRect(int index)
        {
            if (index < 0 || index >= mView.Items.Count || mView.Items[index] == null) return null;
            return (RectTransform)mView.Items[index].transform;
        }

        /// <summary>Items hang down from the content's top, so their distance from it is -y.</summary>
        private static float ItemTop(RectTransform rt)
        {
            return -rt.anchoredPosition.y;
        }

        private float ViewportHeight
        {
            get { return (mView.viewport != null ? mView.viewport : (RectTransform)mView.transform).rect.height; }
        }

        private float MaxOffset
        {
            get { return mView.content == null ? 0f : Mathf.Max(0f, mView.content.rect.height - ViewportHeight); }
        }

        private float Offset
        {
            get { return mView.content == null ? 0f : mView.content.anchoredPosition.y; }
        }

        /// <summary>A list that fits its viewport shows its end, so it counts as at the bottom.</summary>
        private float Normalized
        {
            get { return MaxOffset > 0f ? 1f - Offset / MaxOffset : 0f; }
        }

        private void SetOffset(float y)
        {
            if (mView.content == null) return;
            mView.content.anchoredPosition = new Vector2(mView.content.anchoredPosition.x, Mathf.Clamp(y, 0f, MaxOffset));
            if (mScroll == null) return;
            mMoving = true;
            try { mScroll.verticalNormalizedPosition = Normalized; }
            finally { mMoving = false; }
        }

        /// <summary>Filling puts the list back at its top, so the kept distance is set again afterwards.</summary>
        private void Rebuild(bool endEdgeStationary)
        {
            if (!mInit) return;
            float fromTop = Offset, fromEnd = MaxOffset - Offset;
            mView.Fill(mModels.Count, Bind);
            SetOffset(endEdgeStationary ? MaxOffset - fromEnd : fromTop);
        }

        private void Bind(GameObject item, int index)
        {
            foreach (IChatListItem view in item.GetComponents<IChatListItem>())
                view.UpdateFromModel(mModels[index]);
        }

        /// <summary>
        /// The scroll moved. A drag moves the content to the new position; reaching the top by a drag
        /// is the pull that asks for older messages.
        /// </summary>
        private void OnScroll(Vector2 pos)
        {
            if (!mMoving && mView.content != null)
                mView.content.anchoredPosition = new Vector2(mView.content.anchoredPosition.x, (1f - pos.y) * MaxOffset);
            if (mHandle == null) return;
            mHandle.OnScrollPositionChanged(pos.y);
            if (!mMoving && pos.y >= 1f && MaxOffset > 0f) mHandle.OnPullReleased(pos.y - 1f);
        }
    }
}
