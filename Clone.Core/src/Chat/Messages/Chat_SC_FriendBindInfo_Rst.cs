/*
 * Reply message 12291 with three keys: a Chat_EResponseCode under "a" as an int, a nested
 * Chat_SendFriendCmd under "b", and an int param under "c". Only the nested object needs a length
 * check, so VerifyLengths calls nothing else.
 */
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;

namespace Clone.Core.Chat.Messages;

public sealed class Chat_SC_FriendBindInfo_Rst : ChatMessage
{
    public const int MsgID = 12291;
    public const string LuaClass = "Chat_SC_FriendBindInfo_Rst";
    public static readonly ChatField[] Fid2Field = new[] {
        new ChatField("a", "code", ChatFieldKind.Enum, "Chat_EResponseCode", 1, 0, 0),
        new ChatField("b", "data", ChatFieldKind.Custom, "Chat_SendFriendCmd", 1, 0, 0),
        new ChatField("c", "param", ChatFieldKind.Base, "int", 1, 0, 0),
    };
    /// <summary>
    /// Invalid is the value seen when no "a" arrives on a fresh instance.
    /// </summary>
    public Chat_EResponseCode code = Chat_EResponseCode.Invalid;
    public Chat_SendFriendCmd data = new Chat_SendFriendCmd();
    public int param;
    public override int msg_id => MsgID;

    public override string GetMsgName() => LuaClass;

    public override ChatField[] Fields => Fid2Field;

    protected internal override void WriteFields(JsonObject o)
    {
        o.Add("a", (int)code);
        o.Add("b", data.EncodeToJson());
        o.Add("c", param);
    }

    protected internal override void ReadFields(JsonObject j)
    {
        if (j.TryGet("a", out var _a) && _a is not null)
        {
            code = (Chat_EResponseCode)ChatCodec.ToInt(_a);
        }
        if (j.TryGet("b", out var _b) && _b is not null)
        {
            data.DecodeFromJson(ChatCodec.AsObject(_b, "data"));
        }
        // param is read independently of code, so it is set whenever "c" is present, whatever
        // value code holds.
        if (j.TryGet("c", out var _c) && _c is not null)
        {
            param = ChatCodec.ToInt(_c);
        }
    }

    protected internal override void VerifyLengths()
    {
        data.VerifyFieldLength();
    }
}
