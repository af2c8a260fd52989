namespace Clone.Core.App.SpinText;

/// <summary>
/// Translates an on-wire chat-channel message into a feed line.
/// </summary>
public sealed class DataChannelNoticeTranslate
{
    private readonly ISpinTextHost mHost;

    public DataChannelNoticeTranslate(ISpinTextHost host) => mHost = host;

    /// <summary>Builds a <see cref="SpinTextInfo"/> for a known message type, null for an unknown type
    /// or a BGame line whose game type is not in the config table.</summary>
    public SpinTextInfo Translate(ChatChannelMsg msg)
    {
        switch (msg.iNoticeType)
        {
            case 2000:
                // A game type missing from the config table ends the branch with no enqueue.
                if (!mHost.IsKnownGameType(msg.iGame))
                {
                    return null;
                }
                SpinTextInfo bGame = Basic(new SpinTextInfo { Kind = SpinTextKind.BGame }, msg);
                // BGame lines take their amount from llBackJQ, not iPropNum.
                bGame.PropNum = msg.llBackJQ;
                bGame.GameType = msg.iGame;
                return bGame;

            case 10000:
                SpinTextInfo activity = Basic(new SpinTextInfo { Kind = SpinTextKind.Activity }, msg);
                activity.PropNum = msg.iPropNum;
                // The notice type is kept in ChatNoticeType so Text can pick the event title for
                // 10000.
                activity.ChatNoticeType = msg.iNoticeType;
                return activity;

            case 10001:
                SpinTextInfo matchWinner = Basic(new SpinTextInfo { Kind = SpinTextKind.MatchWinner }, msg);
                // Rank is copied, but MatchWinner has no text case in SpinTextInfo.
                matchWinner.Rank = msg.rank;
                return matchWinner;

            // These two types are already rejected by the filter, so only a direct call reaches
            // this branch.
            case 1000:
            case 10003:
                // VIP entry lines carry no kind.
                return new SpinTextInfo
                {
                    VipExp = msg.iVipExp, UserName = msg.szUserName, AvatarUrl = msg.szIconURL,
                    HeadFrameId = msg.iHeadIconID, SexType = (int)msg.iSexType, GameType = msg.iGame,
                    NoticeType = msg.iNoticeType
                };

            // The phone-card amount comes from awardNum.
            case 10004:
                SpinTextInfo matchGame = Basic(new SpinTextInfo { Kind = SpinTextKind.AMatchGame }, msg);
                matchGame.PropNum = msg.awardNum;
                return matchGame;

            case 11000:
                // Type 11000 lines carry PlayVipExp and no kind; GetTopIndex always sends them to
                // top queue 1.
                return new SpinTextInfo
                {
                    UserName = msg.szUserName, AvatarUrl = msg.szIconURL,
                    HeadFrameId = msg.iHeadIconID, SexType = (int)msg.iSexType, NoticeType = msg.iNoticeType, PlayVipExp = msg.llPlayVipExp
                };

            default:
                return null;
        }
    }

    /// <summary>Copies the fields shared by every kind.</summary>
    private static SpinTextInfo Basic(SpinTextInfo info, ChatChannelMsg msg)
    {
        // UserName goes through the setter, so it is shortened to 9 characters here.
        info.UserId = msg.iUserID;
        info.AvatarUrl = msg.szIconURL;
        info.UserName = msg.szUserName;
        info.PropId = msg.iAwardType;
        info.HeadFrameId = msg.iHeadIconID;
        info.NoticeType = msg.iNoticeType;
        return info;
    }
}
