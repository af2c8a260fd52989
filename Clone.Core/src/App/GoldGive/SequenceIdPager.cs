using System;
using System.Collections.Generic;

namespace Clone.Core.App.GoldGive
{
    /// <summary>
    ///     The pager laid over an id list: pages index into it rather than asking for "page n + 1".
    /// </summary>
    public sealed class SequenceIdPager
    {
        /// <summary>
        /// Holds 1-based positions in the id list, not page numbers, so a page is marked by every
        /// position it covers.
        /// </summary>
        private readonly HashSet<int> mRequested = new HashSet<int>();
        private List<long> mIds;
        private int mLastOkPage;

        public int PageCount = 6;

        public void SetIds(IEnumerable<long> ids)
        {
            mIds = new List<long>(ids);
        }

        public bool HaveNewData()
        {
            if (mIds == null || mIds.Count == 0)
                return false;

            if (mLastOkPage == 0)
                return true;

            return mLastOkPage < MaxPageIndex();
        }

        public int MaxPageIndex()
        {
            // Rounds up so a short last page still counts: 13 ids at 6 a page give 3 pages.
            return (int)Math.Ceiling(mIds.Count / (double)PageCount);
        }

        /// <summary>
        ///     The ids of a page to fetch, or null when there is nothing to fetch. Asking for a page already asked for
        ///     does nothing, which is what stops a double swipe firing twice. The page number is given back.
        /// </summary>
        public List<long> BeginPage(int pageIndex, out int page)
        {
            page = pageIndex;

            // Page 1 starts at position 1, page 3 at 13 with the default of 6 a page.
            int start = (pageIndex - 1) * PageCount + 1;
            // Only the first position is checked; a page whose start was already asked for yields
            // null, as does a page past the end or below 1.
            if (mIds == null || start < 1 || start > mIds.Count || mRequested.Contains(start))
                return null;

            int first = start;
            // The last page is cut at the list's end: 13 ids, page 3 covers 13 to 13 only.
            int last = Math.Min(start + PageCount - 1, mIds.Count);
            for (int i = first; i <= last; i++)
                mRequested.Add(i);

            return mIds.GetRange(first - 1, last - first + 1);
        }

        /// <summary>
        ///     Releases a page whose fetch failed, so it can be asked for again.
        /// </summary>
        public void PageFailed(int page)
        {
            int start = (page - 1) * PageCount + 1;
            // Clears a full page's span even past the list's end, which the set never held anyway.
            for (int i = start; i < start + PageCount; i++)
                mRequested.Remove(i);
        }

        public void PageOk(int page)
        {
            mLastOkPage = page;
        }

        public int NextPage()
        {
            // Returns 0 when nothing is left, so callers must treat 0 as no page.
            if (!HaveNewData())
                return 0;

            return mLastOkPage + 1;
        }

        public void Reset()
        {
            mIds = null;
            mLastOkPage = 0;
            mRequested.Clear();
        }

        public int Count
        {
            get { return mIds != null ? mIds.Count : 0; }
        }
    }
}
