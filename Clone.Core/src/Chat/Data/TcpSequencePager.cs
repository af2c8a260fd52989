/*
 * Tracks paged loading over one connection and allows only one outstanding request at a time. A
 * request runs the caller's send action and marks the page as in flight. When the reply arrives,
 * the caller calls Response, which stores the total and page size, marks the page answered and
 * raises onResponse. Upgrade bumps a version number and clears all state, so Response refuses any
 * reply to an earlier request.
 */
using System;
using System.Collections.Generic;

namespace Clone.Core.Chat.Data;

/// <summary>
/// 单连接下 <b>同一时刻最多一个</b>分页请求。
/// 上层可多次分页 <see cref="ReqByPage"/>；若上一条未响应则返回 <c>false</c>。
/// </summary>
public sealed class TcpSequencePager
{
    public readonly LuaEvent onResponse = new();
    /// <summary>
    /// Maps a page index to its state: 1 while requested, 0 once answered, and absent if never
    /// requested.
    /// </summary>
    private readonly Dictionary<int, int> mPageState = new();
    private bool mIsRequesting;
    private long? mLastReqVersionNo;
    private long mVersionNo;
    private int? mPerPageCount;
    private int? mTotalCount;
    private int? mLastOkPage;

    public bool Request(Action reqFunc)
    {
        if (IsRequesting())
        {
            return false;
        }

        reqFunc();
        mIsRequesting = true;
        // Recorded so that Response can tell whether an Upgrade happened since this request.
        mLastReqVersionNo = mVersionNo;
        return true;
    }

    private bool CheckRes()
    {
        return mLastReqVersionNo == mVersionNo;
    }

    public bool IsRequesting()
    {
        return mIsRequesting;
    }

    public void Upgrade()
    {
        mVersionNo++;
        mLastReqVersionNo = null;
        mIsRequesting = false;
        mPerPageCount = null;
        mTotalCount = null;
        mPageState.Clear();
        mLastOkPage = null;
    }

    public bool IsInitDataOK()
    {
        return mTotalCount.HasValue;
    }

    /// <summary>
    /// 已知 totalCount、perPageCount 时最后一页的页码；未接受过首包时返回 <c>0</c>（不可请求尾页）。
    /// </summary>
    public int GetMaxPageIndex()
    {
        int totalCount = mTotalCount ?? 0;
        int perPageCount = mPerPageCount ?? 0;
        if (perPageCount == 0)
        {
            // With no page size known, a positive total yields int.MaxValue, so HaveNewData keeps
            // reporting more pages.
            return totalCount > 0 ? int.MaxValue : 0;
        }

        // Example: 45 items at 20 per page give ceil(2.25), which is 3.
        return (int)Math.Ceiling(totalCount / (double)perPageCount);
    }

    public bool ReqByPage(Action<int> reqFunc, int pageIndex)
    {
        if (IsPageOk(pageIndex) || IsPageRequesting(pageIndex))
        {
            return false;
        }

        if (!Request(delegate { reqFunc(pageIndex); }))
        {
            return false;
        }

        mPageState[pageIndex] = 1;
        return true;
    }

    public bool Response(int page, int total, int count)
    {
        if (!CheckRes())
        {
            return false;
        }

        mLastOkPage = page;
        if (!CheckRes())
        {
            return false;
        }

        mPageState[page] = 0;
        mTotalCount = total;
        mPerPageCount = count;
        if (!CheckRes())
        {
            return false;
        }

        mIsRequesting = false;
        onResponse.Invoke();
        return true;
    }

    public bool IsPageRequesting(int pageIndex)
    {
        return mPageState.TryGetValue(pageIndex, out var value) && value == 1;
    }

    public bool IsPageOk(int pageIndex)
    {
        return mPageState.TryGetValue(pageIndex, out var value) && value == 0;
    }

    public bool HaveNewData()
    {
        if (!IsInitDataOK())
        {
            return true;
        }

        // Uses the last answered page, not the highest one. Before any response there is always
        // new data, so the first ReqNextPage asks for page 1.
        return (mLastOkPage ?? 0) < GetMaxPageIndex();
    }

    /// <summary>
    /// 请求下一页：页码为 <c>mLastOkPage + 1</c>（首次从 1 起）。
    /// 末页判断在 <see cref="HaveNewData"/> / <see cref="GetMaxPageIndex"/>。
    /// </summary>
    public bool ReqNextPage(Action<int> reqFunc)
    {
        if (!HaveNewData())
        {
            return false;
        }

        return ReqByPage(reqFunc, (mLastOkPage ?? 0) + 1);
    }
}
