using Clone.Core.Chat.Wire;

namespace Clone.Core.Chat.Client;

// The single owner of the chat socket, driven manually: the host calls
// Tick(realDeltaSeconds) once per real frame. It pumps the chat transport and
// heartbeat and runs the reconnect timer.
public sealed class SocketClientMgr
{
    /// <summary>
    /// The real time that must pass between ReconnectChat and the reconnect attempt.
    /// </summary>
    public const double RetryDelaySeconds = 1.0;

    private readonly ChatContext mCtx;
    private readonly ChatSocketClient mChatSock;
    private bool mDestroyed;
    /// <summary>
    /// -1 means no retry is pending; 0 or above is the time already waited.
    /// </summary>
    private double mRetryWait = -1;

    public SocketClientMgr(ChatContext ctx)
    {
        mCtx = ctx;
        mChatSock = new ChatSocketClient(ctx);
    }

    public ChatSocketClient ChatSock { get { return mChatSock; } }

    /// <summary>Closes the chat session and marks the manager gone, so a late retry
    /// can't fire.</summary>
    public void OnDestroy()
    {
        CloseChatSession();
        // The flag is set after the close, and DoRetry then ignores any further requests.
        mDestroyed = true;
    }

    /// <summary>Closes the chat session on pause and re-opens it on resume unless
    /// login/startup is in progress.</summary>
    public void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            CloseChatSession();
        }
        else if (!mCtx.Host.IsLoginOrStartUp)
        {
            TestOpenChat();
        }
    }

    public void CloseChatSession() { mChatSock.CloseSession(); }

    /// <summary>Schedules a retry (consumed by Tick once RetryDelaySeconds elapses).</summary>
    public void ReconnectChat() { DoRetry(); }

    public bool IsOpenChat() { return mChatSock.IsSessionOpen(); }

    /// <summary>Opens the chat session if it isn't up yet. With needAlert, an alert is
    /// shown first; when the session is not opening, confirming it opens the session.</summary>
    public bool TestOpenChat(bool needAlert = false)
    {
        // Returns true only when the session is already open. A session that starts opening here
        // still gives false.
        if (mChatSock.IsSessionOpen()) return true;
        if (mChatSock.IsOpening())
        {
            if (needAlert)
            {
                // A null callback: while an open is in progress, the alert only informs.
                mCtx.Host.ShowAlert(mCtx.Host.Translate("网络连接失败，立即重新连接"), null);
            }
            return false;
        }
        if (needAlert)
        {
            mCtx.Host.ShowAlert(mCtx.Host.Translate("网络连接失败，立即重新连接"), () =>
            {
                // Checked again when the alert is confirmed, since an open may have started while
                // the alert was showing.
                if (!mChatSock.IsActive())
                {
                    OpenSessionInValidScene();
                }
            });
        }
        else
        {
            OpenSessionInValidScene();
        }
        return false;
    }

    /// <summary>Opens the session only in the lobby or in battle.</summary>
    private void OpenSessionInValidScene()
    {
        // In any other scene nothing opens and nothing is scheduled.
        if (mCtx.Host.IsLobby || mCtx.Host.IsBattle)
        {
            mChatSock.OpenSession();
        }
    }

    public bool SendChatMsg(ChatMessage msg) { return mChatSock.SendMsg(msg); }

    private void DoRetry()
    {
        if (mDestroyed) return;
        // A retry already pending keeps its timer, so repeated requests merge into a single
        // attempt.
        if (mRetryWait < 0)
        {
            mRetryWait = 0;
        }
    }

    /// <summary>
    /// Frame driver. Call once per real frame with the real time delta. Pumps the chat
    /// transport and heartbeat, advances the retry timer, and reconnects when it elapses.
    /// </summary>
    public void Tick(double realDeltaSeconds)
    {
        // Transport update and heartbeat are independent of each other.
        mChatSock.Client?.UpdateTransport();
        // Both steps are skipped while there is no client.
        mChatSock.Client?.TickHeartbeat(realDeltaSeconds);

        if (mRetryWait >= 0)
        {
            // With ticks of 0.4, 0.4 and 0.3 s, the total reaches 1.1 s on the third tick, and the
            // retry fires then.
            mRetryWait += realDeltaSeconds;
            if (mRetryWait >= RetryDelaySeconds)
            {
                // Cleared before TryReconnect, so a session-down raised during the attempt can
                // schedule a new wait.
                mRetryWait = -1;
                mChatSock.TryReconnect();
            }
        }
    }
}
