/*
 * Runs one line-based chat connection. OpenSession creates the transport and wires its callbacks.
 * OnOpen sends a client key, and the server's key reply opens the session and starts the
 * heartbeat. OnRecv decodes incoming bytes into newline-terminated lines and passes each one to
 * DispatchMsg. DispatchMsg decrypts high message ids, checks the sequence number, and either
 * handles key and pong replies itself or forwards them to the handler. SendMsg numbers, signs,
 * optionally encrypts and length-checks every outgoing message. The host must keep calling
 * UpdateTransport and TickHeartbeat, because the client drives no transport or timer on its own.
 */
using System;
using Clone.Core.Chat.Messages;
using Clone.Core.Chat.Wire;

namespace Clone.Core.Chat.Client;

/// <summary>
/// 聊天客户端：按行收发消息，负责密钥交换、消息序号校验、签名/加密与心跳，
/// 收包后分发到 <see cref="ChatMsgHandler.DispatchMsg"/>。
/// </summary>
public sealed class ChatClient
{
    /// <summary>
    /// Interval between pings once the session is up, compared against the seconds accumulated in
    /// TickHeartbeat.
    /// </summary>
    public const double HeartBeatSeconds = 5f;

    /// <summary>
    /// 单行接收的最大字符数；超出则视为非法并断开。
    /// </summary>
    public const int DefaultMaxRecvLineLength = 65536;

    private readonly IChatTransportFactory mFactory;
    private readonly IChatHost mHost;
    private readonly Random mRng;
    /// <summary>
    /// Millisecond clock used both to stamp pings and to compute the round trip when the pong
    /// echoes the stamp back.
    /// </summary>
    private readonly Func<long> mNowMs;
    public readonly string clientName;
    /// <summary>
    /// Compared against the pending line's length in UTF-16 chars, so a code point above 0xFFFF
    /// counts as two.
    /// </summary>
    public int MaxRecvLineLength { get; set; } = DefaultMaxRecvLineLength;

    /// <summary>
    /// Both hooks receive the exact wire text: the sent text after any encryption, and the received
    /// line before decryption.
    /// </summary>
    public Action<string>? onWireSent;
    public Action<string>? onWireRecv;

    private string mIp = "";
    private int mPort;
    private IChatTransport? mTcp;
    private readonly System.Text.StringBuilder mRecvLine = new();
    /// <summary>
    /// The decoder is stateful, so a multi-byte UTF-8 sequence split across two reads still decodes
    /// correctly; OnOpen resets it for each connection.
    /// </summary>
    private readonly System.Text.Decoder mRecvDecoder = System.Text.Encoding.UTF8.GetDecoder();
    /// <summary>
    /// Both counters restart at 0 on open; the key exchange takes send number 1, so the first
    /// SendMsg uses 2.
    /// </summary>
    private long mNextSendMsgSN;
    private long mNextRecvMsgSN;
    private int mHeartBeatIndex;
    /// <summary>
    /// The encrypt key is derived from the client's random data, and the decrypt key from the
    /// server's reply.
    /// </summary>
    private string? mEncryptKey;
    private string? mDecryptKey;
    private long mRttMs;
    private ChatMsgHandler? msgHandler;
    private bool mIsSessionOpen;
    private bool mIsAuthorError;
    /// <summary>
    /// Set when OpenSession starts the transport and cleared in OnClose; it is part of the
    /// IsSessionOpen test.
    /// </summary>
    private bool mIsOpening;
    private bool mHeartBeatRunning;
    private double mHeartBeatWait;

    public ChatClient(string name, IChatTransportFactory factory, IChatHost host, Random rng, Func<long> nowMs)
    {
        clientName = name;
        mFactory = factory;
        mHost = host;
        mRng = rng;
        mNowMs = nowMs;
    }

    public long RttMs => mRttMs;

    public bool IsOpening()
    {
        return mIsOpening;
    }

    public bool IsTcpOpen()
    {
        return mTcp != null && mTcp.IsAvailable();
    }

    public bool IsSessionOpen()
    {
        // True only after the transport is available, an open is in progress, and the server's key
        // reply has arrived.
        return IsTcpOpen() && IsOpening() && mIsSessionOpen;
    }

    public void OpenSession(ChatMsgHandler handler, string host, int port)
    {
        if (string.IsNullOrEmpty(host))
        {
            mHost.LogError("host为nil或者空字符串");
            return;
        }

        mIp = host;
        mPort = port;
        // Callbacks are assigned before Open, so any event raised from Open already reaches this
        // client.
        mTcp = mFactory.Create(mIp, mPort, clientName);
        msgHandler = handler;

        mTcp.onClose = OnClose;
        mTcp.onOpen = OnOpen;
        mTcp.onRecv = OnRecv;
        mTcp.onError = _ =>
        {
            OnError();
        };

        mTcp.Open();
        mIsOpening = true;
    }

    public bool IsAuthorError()
    {
        return mIsAuthorError || (msgHandler != null && msgHandler.IsAuthorError());
    }

    public void CloseSession()
    {
        // A transport that reports IsDepraved is neither closed nor released here.
        if (mTcp != null && !mTcp.IsDepraved())
        {
            mTcp.Close();
            mTcp = null;
        }

        // The handler goes, but its auth rejection stays, so the reconnect path still refuses.
        mIsAuthorError = IsAuthorError();
        msgHandler = null;
    }

    /// <summary>由上层驱动底层传输的更新。</summary>
    public void UpdateTransport()
    {
        mTcp?.Update();
    }

    private void OnOpen()
    {
        // Clears per-connection receive and sequence state before the key exchange reuses it.
        mRecvLine.Clear();
        mRecvDecoder.Reset();
        mNextRecvMsgSN = 0;
        mNextSendMsgSN = 0;
        ExchangeSecretKey();
    }

    private void ExchangeSecretKey()
    {
        mNextSendMsgSN++;
        string data = ChatWire.RandNumLetterStr(16, mRng);
        mDecryptKey = "";
        var msg = new Chat_CS_ExchangeSecretKey_Cmd
        {
            data = data,
            msg_sn = mNextSendMsgSN,
        };
        string text = msg.EncodeToString();
        onWireSent?.Invoke(text);
        // This is sent directly, not through SendMsg, because SendMsg refuses while the session is
        // not yet open.
        mTcp!.Send(System.Text.Encoding.UTF8.GetBytes(text));
        // The key is the MD5 hex of the random 16-char string that was just sent, so both sides
        // can derive it.
        mEncryptKey = ChatWire.Md5Hex(data);
    }

    private void OnClose()
    {
        mIsSessionOpen = false;
        mIsOpening = false;
        mRecvLine.Clear();
        mHeartBeatRunning = false;
        msgHandler?.OnSessionIsDown();
    }

    private void OnError()
    {
        CloseSession();
        msgHandler?.OnSessionIsDown();
    }

    /// <summary>
    /// 按 UTF-8 解码后逐码位累积到行缓冲，遇 '\n' 分发整行；
    /// ≥0x10000 的码位（emoji / 生僻汉字）按代理对追加。行超长则报错并断开。
    /// </summary>
    private void OnRecv(byte[] bytes)
    {
        char[] recvChars = new char[mRecvDecoder.GetCharCount(bytes, 0, bytes.Length)];
        int recvCharCount = mRecvDecoder.GetChars(bytes, 0, bytes.Length, recvChars, 0);
        string rawText = new string(recvChars, 0, recvCharCount);
        bool hasInvalid = false;
        foreach (int rune in ChatWire.CodePoints(rawText))
        {
            // Invalid characters are logged once per read but are still appended to the line.
            if (!ChatWire.IsNetPkgCharCode(rune))
            {
                if (!hasInvalid)
                {
                    mHost.LogError("recvInvalidChar, Begin Code: " + rune);
                }

                hasInvalid = true;
            }

            // The newline ends the line and is not part of the dispatched text.
            if (rune == '\n')
            {
                string whole = mRecvLine.ToString();
                mRecvLine.Clear();
                DispatchMsg(whole);
            }
            else
            {
                if (rune > 0xFFFF)
                {
                    mRecvLine.Append(char.ConvertFromUtf32(rune));
                }
                else
                {
                    mRecvLine.Append((char)rune);
                }

                // On overflow, the line is dropped, the session is torn down through OnError, and
                // the rest of this read is ignored.
                if (mRecvLine.Length > MaxRecvLineLength)
                {
                    mHost.LogError("recvLineOverflow," + MaxRecvLineLength);
                    mRecvLine.Clear();
                    OnError();
                    return;
                }
            }
        }
    }

    private bool VerifyRecvMsgSN(long recvMsgSN)
    {
        // The expected number is advanced first. Example: if the expected number becomes 3, a
        // received 2 is rejected, while a received 5 is logged and accepted, and the next message
        // is then expected to be 6.
        mNextRecvMsgSN++;
        if (recvMsgSN < mNextRecvMsgSN)
        {
            mHost.LogError("verifyRecvMsgSNFaild,AsRecvSmallerSN-" + recvMsgSN + "<" + mNextRecvMsgSN);
            return false;
        }

        if (recvMsgSN != mNextRecvMsgSN)
        {
            mHost.LogError("verifyRecvMsgSNFaild,AsRecvUnEqualSN-" + recvMsgSN + "!=" + mNextRecvMsgSN);
            mNextRecvMsgSN = recvMsgSN;
        }

        return true;
    }

    private void RecvExchangeSecretKey(Chat_SC_ExchangeSecretKey_Msg msg)
    {
        // The session opens only after this reply; both keys now exist, so SendMsg can sign and
        // encrypt.
        mDecryptKey = ChatWire.Md5Hex(msg.data);
        mIsSessionOpen = true;

        mHeartBeatRunning = true;
        mHeartBeatWait = 0;
        // The first ping goes out immediately, and TickHeartbeat sends the following ones.
        SendHeartBeatPing();
        msgHandler?.OnSessionIsUp();
    }

    /// <param name="realDeltaSeconds">真实时间增量（秒）</param>
    public void TickHeartbeat(double realDeltaSeconds)
    {
        if (!mHeartBeatRunning)
        {
            return;
        }

        // Example: with ticks of 2 seconds, a ping goes out on the third tick, when the total
        // reaches 6. The wait then restarts from 0, and the extra second is dropped.
        mHeartBeatWait += realDeltaSeconds;
        if (mHeartBeatWait >= HeartBeatSeconds)
        {
            mHeartBeatWait = 0;
            SendHeartBeatPing();
        }
    }

    private void RecvHeartBeatPong(Chat_SC_HeartBeat_Pong msg)
    {
        if (long.TryParse(msg.tick_count, out long tick))
        {
            // The pong echoes the ping's stamp, so the difference is the round trip; an
            // unparseable stamp keeps the previous value.
            mRttMs = mNowMs() - tick;
        }
    }

    private void SendHeartBeatPing()
    {
        var ping = new Chat_CS_HeartBeat_Ping
        {
            heartbeat_index = mHeartBeatIndex,
            tick_count = mNowMs().ToString(),
        };
        SendMsg(ping);
        mHeartBeatIndex++;
    }

    public bool SendMsg(ChatMessage? msg)
    {
        if (msg == null)
        {
            mHost.LogError("sendMsg,msgInvalid");
            return false;
        }

        if (mTcp == null)
        {
            mHost.LogError("sendMsg,webSocketIsNull");
            return false;
        }

        if (!IsSessionOpen())
        {
            mHost.LogError("sendMsg,webSocketIsNotConnected");
            return false;
        }

        // The sequence number is assigned before signing, so the signature covers it.
        mNextSendMsgSN++;
        msg.msg_sn = mNextSendMsgSN;
        msg.BuildMsgSign(mEncryptKey!);
        string text = msg.EncodeToString();

        // Ids above 255 are Caesar-encrypted as a whole after encoding; DispatchMsg applies the
        // same threshold on receive.
        if (msg.msg_id > 255)
        {
            text = ChatWire.CaesarEncrypt(text, mEncryptKey!);
        }

        // The limit is counted in code points of the final, possibly encrypted, text.
        int rawLen = ChatWire.CodePointCount(text);
        if (rawLen > 2048)
        {
            mHost.LogError("sendMsg,msgLengthOverflow," + msg.GetMsgName());
            return false;
        }

        onWireSent?.Invoke(text);
        mTcp.Send(System.Text.Encoding.UTF8.GetBytes(text));
        return true;
    }

    private void DispatchMsg(string text)
    {
        onWireRecv?.Invoke(text);
        int msgId = ChatWire.ExportMsgId(text);
        // An id of 0 or below, or one the factory does not know, drops the line.
        var msg = msgId > 0 ? Chat_MessageFactory.AllocateMessageById(msgId) : null;
        if (msg == null)
        {
            mHost.LogError("dispatchMsg,ParseMsgFailed");
            return;
        }

        // The id is read from the raw line before decryption.
        if (msgId > 255)
        {
            text = ChatWire.CaesarDecrypt(text, mDecryptKey!);
        }

        if (!msg.DecodeFromString(text))
        {
            mHost.LogError("dispatchMsg,DecodeFromString," + msg.GetMsgName());
            return;
        }

        // The sequence check runs only after a successful decode, so lines that fail to parse do
        // not advance the expected number.
        if (!VerifyRecvMsgSN(msg.msg_sn))
        {
            mHost.LogError("dispatchMsg,verifyRecvMsgSNFailed," + msg.GetMsgName());
            return;
        }

        // The key reply is consumed here and never reaches the handler.
        if (msg.msg_id == Chat_EMsgId.SCExchangeSecretKey)
        {
            RecvExchangeSecretKey((Chat_SC_ExchangeSecretKey_Msg)msg);
            return;
        }

        // A pong updates the round trip and then still goes to the handler.
        if (msg.msg_id == Chat_EMsgId.SCHeartBeatPong)
        {
            RecvHeartBeatPong((Chat_SC_HeartBeat_Pong)msg);
        }

        if (msgHandler == null)
        {
            mHost.LogError("dispatchMsg,msgHandlerIsNull");
            return;
        }

        msgHandler.DispatchMsg(msg);
    }
}
