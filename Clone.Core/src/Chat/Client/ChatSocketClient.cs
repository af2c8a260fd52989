using Clone.Core.Chat.Messages;
using Clone.Core.Chat.Wire;

namespace Clone.Core.Chat.Client;

// Owns the chat client and its retry budget. Once the budget is spent, the chat
// ip:port is asked from the host first; a reply for a client that has been replaced or
// closed meanwhile does not open a session.
public sealed class ChatSocketClient
{
    /// <summary>
    /// The retry budget used when no other maximum is passed to the constructor.
    /// </summary>
    public const int DefaultMaxReconnectCnt = 5;
    public readonly int maxReconnectCnt;

    /// <summary>
    /// Only ReconnectSession raises this, and nothing here resets it, so the budget spans the whole
    /// object's life.
    /// </summary>
    private int mRetryCount;
    private ChatClient mClient;
    private bool mCanRetry;
    /// <summary>
    /// A counter, not a flag. While it is above zero and the session is not closed, IsOpening() is
    /// true, which keeps TryReconnect and TestOpenChat from starting a second open.
    /// </summary>
    private int mIpPortRequesting;
    private readonly ChatContext mCtx;

    public ChatSocketClient(ChatContext ctx, int maxReconnectCnt = DefaultMaxReconnectCnt)
    {
        mCtx = ctx;
        this.maxReconnectCnt = maxReconnectCnt;
        mRetryCount = 0;
    }

    /// <summary>The current chat client, or null.</summary>
    public ChatClient Client { get { return mClient; } }

    /// <summary>Number of reconnects done so far.</summary>
    public int RetryCount { get { return mRetryCount; } }

    public bool IsActive() { return IsOpening() || IsSessionOpen(); }

    /// <summary>True while the client is opening or an ip:port request is pending for a session
    /// that has not been closed.</summary>
    public bool IsOpening() { return (mClient != null && mClient.IsOpening()) || (mIpPortRequesting > 0 && mCanRetry); }

    public bool IsSessionOpen() { return mClient != null && mClient.IsSessionOpen(); }

    public bool SendMsg(ChatMessage msg) { return IsSessionOpen() && mClient.SendMsg(msg); }

    /// <summary>Recreate the client, open directly while under the retry budget,
    /// otherwise fetch the ip:port first.</summary>
    public void OpenSession()
    {
        // Closes the old client before replacing it. CanRetry is then set back to true for the new
        // client.
        CloseSession();
        mCanRetry = true;
        mClient = new ChatClient("聊天服务器", mCtx.TransportFactory, mCtx.Host, mCtx.Rng, mCtx.NowMs)
        {
            onWireSent = mCtx.onWireSent,
            onWireRecv = mCtx.onWireRecv,
        };
        // With a budget of 5, retries 1–4 open directly. Retry 5 fetches the ip:port first, after
        // which TryReconnect stops.
        if (mRetryCount < maxReconnectCnt)
        {
            Open();
        }
        else
        {
            ReqChatIpPort();
        }
    }

    private void ReqChatIpPort()
    {
        mIpPortRequesting++;
        ChatClient forClient = mClient;
        mCtx.Host.RequestChatIpPort((ok, ip, port) =>
        {
            // Decremented whatever the outcome. On failure the stored host and port stay, and the
            // open still proceeds with them.
            mIpPortRequesting--;
            if (ok)
            {
                mCtx.Host.SetChatServerIpPort(ip, port);
            }
            // If OpenSession has created a newer client in the meantime, or the session was
            // closed, this late reply opens nothing.
            if (ReferenceEquals(forClient, mClient) && mCanRetry)   // guard.
            {
                Open();
            }
        });
    }

    private void Open()
    {
        // A fresh handler for every open, so an earlier auth error does not carry over to this
        // client.
        mClient.OpenSession(new ChatMsgHandler(mCtx), mCtx.Host.ChatServerHost, mCtx.Host.ChatServerPort);
    }

    private void ReconnectSession()
    {
        // The count rises only when a client exists. The first open made through OpenSession never
        // counts as a retry.
        if (mClient != null)
        {
            mRetryCount++;
            mCtx.Host.Log(mClient.clientName + " retry: " + mRetryCount + ", max: " + maxReconnectCnt);
        }
        OpenSession();
    }

    public void CloseSession()
    {
        if (mClient != null)
        {
            mCanRetry = false;
            mClient.CloseSession();
        }
    }

    /// <summary>Set by OpenSession() and cleared by CloseSession(), so a deliberate
    /// teardown can be told apart from a dropped connection.</summary>
    public bool CanRetry { get { return mCanRetry; } }

    /// <summary>Refused after an authentication error, during login/startup, while
    /// active, without a client, or in game; otherwise reconnects while the retry
    /// budget lasts.</summary>
    public void TryReconnect()
    {
        // An auth rejection stops retries before any other check.
        if (mClient != null && mClient.IsAuthorError()) return;
        IChatHost host = mCtx.Host;
        if (host.IsLoginOrStartUp) return;
        // Active includes a pending ip:port request, so no retry stacks on one already in flight.
        if (IsActive()) return;
        if (mClient == null) return;
        if (host.IsInGame) return;
        // Once the count reaches the maximum, reconnects stop here, and only an explicit
        // OpenSession can start a new one.
        if (mRetryCount < maxReconnectCnt)
        {
            ReconnectSession();
        }
    }
}
