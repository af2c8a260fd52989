using System.Collections.Generic;
using Clone.Core.Chat.Data;

namespace Clone.Core.App.SpinText;

/// <summary>
/// Lobby spin-feed queue: filters, translates and queues chat-channel notices and hands them out
/// for playback.
/// </summary>
public sealed class DataCenterSpinText
{
    private readonly ISpinTextHost mHost;
    private readonly DataChannelNoticeFilter mFilter;
    private readonly DataChannelNoticeTranslate mTranslate;

    /// <summary>
    /// Normal notices keep their arrival order; only GetNotice removes from the front.
    /// </summary>
    private readonly LinkedList<SpinTextInfo> mNormalLinked = new LinkedList<SpinTextInfo>();
    /// <summary>
    /// Top queue n is stored at position n-1 and is created on first use.
    /// </summary>
    private readonly List<LinkedList<SpinTextInfo>> mTopLinked = new List<LinkedList<SpinTextInfo>>();

    public readonly DataSetUpTopSpinText TopSpinText = new DataSetUpTopSpinText();
    public readonly LuaEvent OnChatChannelNotice = new LuaEvent();

    public DataCenterSpinText(ISpinTextHost host)
    {
        mHost = host;
        mFilter = new DataChannelNoticeFilter(host);
        mTranslate = new DataChannelNoticeTranslate(host);
    }

    /// <summary>The notice filter.</summary>
    public DataChannelNoticeFilter GetChanelNoticeFilter() => mFilter;

    /// <summary>Normal-queue length.</summary>
    public int NormalCount => mNormalLinked.Count;
    /// <summary>
    /// The index is 1-based; anything outside 1..count gives 0 instead of throwing.
    /// </summary>
    public int TopCount(int index) =>
        index >= 1 && index <= mTopLinked.Count ? mTopLinked[index - 1].Count : 0;

    /// <summary>Receives a chat-channel push: filter, translate, enqueue, raise the event.</summary>
    public void OnChannelNotice(ChatChannelMsg msg)
    {
        if (!mFilter.IsValid(msg))
        {
            return;
        }
        SpinTextInfo info = mTranslate.Translate(msg);
        if (info == null)
        {
            return;
        }
        // A negative index (feature closed) is neither 0 nor a top queue, so the notice is
        // dropped, but the event still fires.
        if (CheckTopNotice(info) == 0)
        {
            mNormalLinked.AddLast(info);
        }
        OnChatChannelNotice.Invoke();
    }

    /// <summary>Enqueues a ready-built notice without filter or translation, then raises the event.</summary>
    public void Enqueue(SpinTextInfo info)
    {
        if (CheckTopNotice(info) == 0)
        {
            mNormalLinked.AddLast(info);
        }
        OnChatChannelNotice.Invoke();
    }

    /// <summary>Replaces the operator lines: every existing <see cref="SpinTextKind.Operator"/> node is
    /// removed from the normal queue, then one node per non-empty line is appended with notice type
    /// 12000. The event is raised when a line was added. Returns the number of lines added.</summary>
    public int ReplaceOperatorNotices(IEnumerable<string> lines)
    {
        // Next is read before Remove, because a removed node's links are cleared.
        LinkedListNode<SpinTextInfo> node = mNormalLinked.First;
        while (node != null)
        {
            LinkedListNode<SpinTextInfo> next = node.Next;
            if (node.Value.Kind == SpinTextKind.Operator)
            {
                mNormalLinked.Remove(node);
            }
            node = next;
        }

        int added = 0;
        if (lines != null)
        {
            foreach (string line in lines)
            {
                // Null and empty lines are skipped and not counted.
                if (string.IsNullOrEmpty(line))
                {
                    continue;
                }
                mNormalLinked.AddLast(new SpinTextInfo { Kind = SpinTextKind.Operator, NoticeType = 12000, Message = line });
                added++;
            }
        }

        // The event fires only when a line was added, not when removal alone changed the queue.
        if (added > 0)
        {
            OnChatChannelNotice.Invoke();
        }
        return added;
    }

    /// <summary>Routes a notice to its top-level queue; returns its 1-based index, 0 for a normal notice.</summary>
    private int CheckTopNotice(SpinTextInfo info)
    {
        int index = GetTopIndex(info);
        if (index <= 0)
        {
            return index;
        }
        // Missing lower queues are created too, so an index of 2 also creates queue 1.
        while (mTopLinked.Count < index)
        {
            mTopLinked.Add(new LinkedList<SpinTextInfo>());
        }
        mTopLinked[index - 1].AddLast(info);
        return index;
    }

    private int GetTopIndex(SpinTextInfo info)
    {
        switch (info.NoticeType)
        {
            case 10001:
                // When the rank match is closed, -1 drops the notice instead of putting it in the
                // normal queue.
                return mHost.OpenRankMatch ? 2 : -1;
            case 10003:
            case 1000:
                return mHost.OpenVip ? 1 : -1;
            case 11000:
                return 1;
            default:
                return 0;
        }
    }

    /// <summary>Pops the next notice for playback: local notices first, then the top-level queues in order,
    /// then the normal queue with the playback filter applied.</summary>
    public SpinTextInfo GetNotice()
    {
        // Local and top notices skip the playback filter; only the normal queue is filtered.
        while (true)
        {
            SpinTextInfo info = TopSpinText.GetLocalTopSpinTextInfo();
            if (info != null)
            {
                return info;
            }
            // Lower-numbered top queues always drain first; queue 2 plays only when queue 1 is
            // empty.
            foreach (LinkedList<SpinTextInfo> queue in mTopLinked)
            {
                if (queue.Count == 0)
                {
                    continue;
                }
                SpinTextInfo next = queue.First.Value;
                queue.RemoveFirst();
                return next;
            }
            if (mNormalLinked.Count == 0)
            {
                return null;
            }
            SpinTextInfo normal = mNormalLinked.First.Value;
            mNormalLinked.RemoveFirst();
            // A filtered head is dropped and the loop asks again, so one call drains any run of
            // filtered heads.
            if (IsValidGet(normal))
            {
                return normal;
            }
        }
    }

    /// <summary>The playback-time filter: a match-game notice (10004) is dropped while in a B game.</summary>
    private bool IsValidGet(SpinTextInfo notice)
    {
        // Type 10004 can enter the queue outside a B game and still be dropped here if a B game
        // has started since.
        if (mHost.IsInBGame && notice.NoticeType == 10004)
        {
            return false;
        }
        return true;
    }
}
