/*
 * Pairs an int friend_user_id under key "b" with a Chat_EGiftOperationMsgType under "c", as
 * message 12299. The enum travels as its int value and is cast back on read. There are no nested
 * objects, so VerifyLengths has nothing to check.
 */
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;

namespace Clone.Core.Chat.Messages;

public sealed class Chat_CS_GiveFriendGift_Cmd : ChatMessage
{
    public const int MsgID = 12299;
    public const string LuaClass = "Chat_CS_GiveFriendGift_Cmd";
    public static readonly ChatField[] Fid2Field = new[] {
        new ChatField("b", "friend_user_id", ChatFieldKind.Base, "int", 1, 0, 0),
        new ChatField("c", "operationMsgType", ChatFieldKind.Enum, "Chat_EGiftOperationMsgType", 1, 0, 0),
    };
    public int friend_user_id;
    public Chat_EGiftOperationMsgType operationMsgType;
    public override int msg_id => MsgID;

    public override string GetMsgName() => LuaClass;

    public override ChatField[] Fields => Fid2Field;

    protected internal override void WriteFields(JsonObject o)
    {
        o.Add("b", friend_user_id);
        // Cast to int so that the enum is written as a number, matching the int that ReadFields
        // casts back.
        o.Add("c", (int)operationMsgType);
    }

    protected internal override void ReadFields(JsonObject j)
    {
        if (j.TryGet("b", out var _a) && _a is not null)
        {
            friend_user_id = ChatCodec.ToInt(_a);
        }
        if (j.TryGet("c", out var _b) && _b is not null)
        {
            // The cast does not check the value, so an int with no matching member still becomes
            // an enum value.
            operationMsgType = (Chat_EGiftOperationMsgType)ChatCodec.ToInt(_b);
        }
    }

    protected internal override void VerifyLengths()
    {
    }
}
