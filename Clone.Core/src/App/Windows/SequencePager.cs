/*
 * Tracks which pages of a paged list are requested or loaded, so that each page is asked for only
 * once. _state maps a page number to Requesting or Done. OnPageRes records the total and the last
 * answered page, and ReqNextPage asks for the page after that one until MaxPageIndex is reached.
 * Upgrade and SetInvalidPage clear state so that pages can be requested again.
 */
using System;
using System.Collections.Generic;

namespace Clone.Core.App.Windows
{
    /// <summary>
    /// 分页增量加载状态机:未登记的页可请求,请求后置 1,响应后置 0。
    /// </summary>
    public sealed class SequencePager
    {
        /// <summary>状态:正在请求。</summary>
        private const int Requesting = 1;

        /// <summary>状态:已完成。</summary>
        private const int Done = 0;

        private readonly int _perPage;
        private int? _total;
        /// <summary>
        /// Page number of the latest response; null before any response, in which case ReqNextPage
        /// asks for page 1.
        /// </summary>
        private int? _lastOkPage;
        private readonly Dictionary<int, int> _state = new Dictionary<int, int>();

        public SequencePager(int perPage)
        {
            if (perPage <= 0)
            {
                throw new ArgumentOutOfRangeException("perPage", "count小于0");
            }
            _perPage = perPage;
        }

        /// <summary>是否已拿到 total。</summary>
        public bool IsInitDataOk => _total != null;

        /// <summary>最大页号。</summary>
        public int MaxPageIndex
        {
            get
            {
                if (!_total.HasValue)
                {
                    return 0;
                }
                // Ceiling division: a total of 45 with 20 per page gives (45 + 19) / 20 = 3.
                return (_total.Value + _perPage - 1) / _perPage;
            }
        }

        /// <summary>该页是否已返回,仅当状态为 0(完成)。</summary>
        public bool IsPageOk(int page)
        {
            int num;
            // Before the first response this is false for every page, whatever _state holds.
            return IsInitDataOk && _state.TryGetValue(page, out num) && num == Done;
        }

        /// <summary>该页是否正在请求,仅当状态为 1。</summary>
        public bool IsPageRequesting(int page)
        {
            int num;
            return IsInitDataOk && _state.TryGetValue(page, out num) && num == Requesting;
        }

        /// <summary>按页号请求:已完成或正在请求返回 false 不重复发;否则置 1 返回 true。</summary>
        public bool ReqByPage(int page)
        {
            if (IsPageOk(page) || IsPageRequesting(page))
            {
                return false;
            }
            _state[page] = Requesting;
            return true;
        }

        /// <summary>初始化或翻页响应:登记最近 page 与 total,该页置 0。</summary>
        public void OnPageRes(int page, int total)
        {
            _lastOkPage = page;
            _total = total;
            _state[page] = Done;
        }

        /// <summary>还有未请求的新增页。</summary>
        public bool HaveNewData()
        {
            // Before any response there is always new data, so the first ReqNextPage can go out;
            // after that, more pages exist while the last answered page is below MaxPageIndex.
            return !IsInitDataOk || _lastOkPage.Value < MaxPageIndex;
        }

        /// <summary>请求下一页:有新数据且下一页可请求返回页号,否则 0。</summary>
        public int ReqNextPage()
        {
            if (!HaveNewData())
            {
                return 0;
            }
            int nextPage = _lastOkPage.GetValueOrDefault() + 1;
            if (!ReqByPage(nextPage))
            {
                return 0;
            }
            return nextPage;
        }

        /// <summary>标记指定页无效,下次 ReqByPage 会重发。</summary>
        public void SetInvalidPage(int page)
        {
            _state.Remove(page);
        }

        /// <summary>清空到初始状态。</summary>
        public void Upgrade()
        {
            _total = null;
            _lastOkPage = null;
            _state.Clear();
        }
    }
}
