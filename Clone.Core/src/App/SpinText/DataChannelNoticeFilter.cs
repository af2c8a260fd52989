namespace Clone.Core.App.SpinText;

/// <summary>
/// Decides which chat-channel notices reach the feed, and keeps two notice timestamps.
/// </summary>
public sealed class DataChannelNoticeFilter
{
    private readonly ISpinTextHost mHost;

    public DataChannelNoticeFilter(ISpinTextHost host) => mHost = host;

    /// <summary>Server time of the last pass-match-winner notice.</summary>
    public long LastTimePassMatchWinner;
    /// <summary>Server time of the last VIP entry notice.</summary>
    public long LastTimeVIPEnterNotice;

    /// <summary>True when the message should reach the feed.</summary>
    public bool IsValid(ChatChannelMsg msg)
    {
        switch (msg.iNoticeType)
        {
            // Match winners and both VIP entry types never reach the feed through the chat
            // channel.
            case 10001:
                return false;
            case 1000:
                return false;
            case 10003:
                return false;
            case 10004:
                // Phone-card wins are dropped on arrival while in a B game; playback checks the
                // same rule again.
                return !mHost.IsInBGame;
            default:
                return true;
        }
    }

    /// <summary>
    /// Both stamps take the host's server time, not the local clock.
    /// </summary>
    public void SetLastTimePassMatchWinnerNow() => LastTimePassMatchWinner = mHost.ServerTimestamp;

    public void SetLastTimeVIPEnterNoticeNow() => LastTimeVIPEnterNotice = mHost.ServerTimestamp;
}
