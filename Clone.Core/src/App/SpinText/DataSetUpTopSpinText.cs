using System.Collections.Generic;

namespace Clone.Core.App.SpinText;

/// <summary>
/// Local notices built in-session, such as the VIP entry banner.
/// </summary>
public sealed class DataSetUpTopSpinText
{
    /// <summary>
    /// Local notices go in at the front, so the newest one plays first.
    /// </summary>
    private readonly LinkedList<SpinTextInfo> mLinked = new LinkedList<SpinTextInfo>();
    private bool mIsAddVipOrMatch;

    /// <summary>Number of queued local notices.</summary>
    public int Count => mLinked.Count;

    /// <summary>Pops the first notice, null when empty.</summary>
    public SpinTextInfo GetLocalTopSpinTextInfo()
    {
        if (mLinked.Count == 0)
        {
            return null;
        }
        SpinTextInfo info = mLinked.First.Value;
        mLinked.RemoveFirst();
        return info;
    }

    /// <summary>Queues a VIP entry banner for a player of VIP level 8 or more: type 10003 outside a game,
    /// type 1000 inside a B game.</summary>
    public void AddVipBannerOrMathWinner(DataCenterSpinText owner, int vipLevel, bool inGame, bool inBGame,
        string nickName, string avatarUrl, int headFrameId, long vipExp, int roomType)
    {
        // Below VIP level 8 nothing is queued, whatever the game state.
        bool lowVip = vipLevel < 8;
        if (!inGame && !lowVip)
        {
            // Outside any game, type 10003 is used and the in-B-game check is skipped.
            AddLocalVipNoticeMsg(owner, 10003, nickName, avatarUrl, headFrameId, vipExp, roomType);
            return;
        }
        if (lowVip)
        {
            return;
        }
        // In a game that is not a B game, nothing is queued.
        if (inBGame)
        {
            AddLocalVipNoticeMsg(owner, 1000, nickName, avatarUrl, headFrameId, vipExp, roomType);
        }
    }

    private void AddLocalVipNoticeMsg(DataCenterSpinText owner, int noticeType, string nickName, string avatarUrl,
        int headFrameId, long vipExp, int roomType)
    {
        SpinTextInfo info = new SpinTextInfo
        {
            NoticeType = noticeType, UserName = nickName, AvatarUrl = avatarUrl,
            HeadFrameId = headFrameId, VipExp = vipExp, GameType = roomType
        };
        // Front insertion makes a new banner play ahead of older local notices.
        mLinked.AddFirst(info);
        // The VIP stamp is set before the event, so listeners see the updated time.
        owner.GetChanelNoticeFilter().SetLastTimeVIPEnterNoticeNow();
        owner.OnChatChannelNotice.Invoke();
    }

    /// <summary>Returns true the first time only; later calls return false.</summary>
    public bool TryMarkAdded()
    {
        // A one-way latch: nothing here resets it.
        if (mIsAddVipOrMatch)
        {
            return false;
        }
        mIsAddVipOrMatch = true;
        return true;
    }
}
