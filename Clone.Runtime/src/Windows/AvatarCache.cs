using System;
using System.Collections.Generic;

namespace Clone.Runtime.Windows {
    /// <summary>
    /// The avatar pictures by URL, least recently used first out once more than the capacity are
    /// kept. A picture some image still holds (<see cref="Acquire"/>) is never evicted; it goes
    /// when its last hold is released if the cache no longer keeps it. Evicted pictures are
    /// handed to the evict callback. URLs that failed are remembered with the time they failed.
    /// </summary>
    public sealed class AvatarCache<T> where T : class {
        private sealed class Entry {
            public string Url;
            public T Value;
        }

        private readonly int mCapacity;
        private readonly Action<T> mOnEvict;
        private readonly LinkedList<Entry> mOrder = new LinkedList<Entry>();
        private readonly Dictionary<string, LinkedListNode<Entry>> mByUrl = new Dictionary<string, LinkedListNode<Entry>>();
        private readonly Dictionary<T, int> mHolds = new Dictionary<T, int>(ReferenceEqualityComparer.Instance);
        private readonly Dictionary<string, double> mFailedAt = new Dictionary<string, double>();

        public AvatarCache(int capacity, Action<T> onEvict) {
            mCapacity = capacity;
            mOnEvict = onEvict;
        }

        /// <summary>The picture kept for <paramref name="url"/>; a hit becomes the most recently used.</summary>
        public bool TryGet(string url, out T value) {
            if (url != null && mByUrl.TryGetValue(url, out LinkedListNode<Entry> node)) {
                mOrder.Remove(node);
                mOrder.AddFirst(node);
                value = node.Value.Value;
                return true;
            }
            value = null;
            return false;
        }

        /// <summary>Keeps <paramref name="value"/> for <paramref name="url"/> (replacing any earlier picture) and clears its failure.</summary>
        public void Put(string url, T value) {
            mFailedAt.Remove(url);
            if (mByUrl.TryGetValue(url, out LinkedListNode<Entry> old)) {
                mOrder.Remove(old);
                mByUrl.Remove(url);
                if (!ReferenceEquals(old.Value.Value, value)) { Evict(old.Value.Value); }
            }
            mByUrl[url] = mOrder.AddFirst(new Entry { Url = url, Value = value });
            Trim();
        }

        /// <summary>One more image shows <paramref name="value"/>.</summary>
        public void Acquire(T value) {
            if (value == null) { return; }
            mHolds.TryGetValue(value, out int count);
            mHolds[value] = count + 1;
        }

        /// <summary>One image less shows <paramref name="value"/>.</summary>
        public void Release(T value) {
            if (value == null || !mHolds.TryGetValue(value, out int count)) { return; }
            if (count > 1) {
                mHolds[value] = count - 1;
                return;
            }
            mHolds.Remove(value);
            if (!Keeps(value)) {
                mOnEvict?.Invoke(value);
                return;
            }
            Trim();
        }

        public void MarkFailed(string url, double now) {
            mFailedAt[url] = now;
        }

        /// <summary>True while <paramref name="url"/> failed less than <paramref name="retrySeconds"/> ago.</summary>
        public bool IsFailed(string url, double now, double retrySeconds) {
            if (!mFailedAt.TryGetValue(url, out double at)) { return false; }
            if (now - at < retrySeconds) { return true; }
            mFailedAt.Remove(url);
            return false;
        }

        private bool Keeps(T value) {
            foreach (Entry e in mOrder) {
                if (ReferenceEquals(e.Value, value)) { return true; }
            }
            return false;
        }

        // A picture that leaves the cache while held stays alive until its last release.
        private void Evict(T value) {
            if (value != null && !mHolds.ContainsKey(value)) { mOnEvict?.Invoke(value); }
        }

        private void Trim() {
            LinkedListNode<Entry> node = mOrder.Last;
            while (mOrder.Count > mCapacity && node != null) {
                LinkedListNode<Entry> before = node.Previous;
                if (node.Value.Value == null || !mHolds.ContainsKey(node.Value.Value)) {
                    mOrder.Remove(node);
                    mByUrl.Remove(node.Value.Url);
                    Evict(node.Value.Value);
                }
                node = before;
            }
        }
    }
}
