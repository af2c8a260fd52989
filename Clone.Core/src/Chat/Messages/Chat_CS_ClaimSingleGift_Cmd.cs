/*
 * Maps a message carrying one int, friend_user_id, to and from a JSON object under the one-letter
 * key "a", as message 12305. It has no nested objects, so VerifyLengths has nothing to check.
 */
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;

namespace Clone.Core.Chat.Messages;

public sealed class Chat_CS_ClaimSingleGift_Cmd : ChatMessage
{
    public const int MsgID = 12305;
    public const string LuaClass = "Chat_CS_ClaimSingleGift_Cmd";
    public static readonly ChatField[] Fid2Field = new[] {
        new ChatField("a", "friend_user_id", ChatFieldKind.Base, "int", 1, 0, 0),
    };
    public int friend_user_id;
    public override int msg_id => MsgID;

    public override string GetMsgName() => LuaClass;

    public override ChatField[] Fields => Fid2Field;

    protected internal override void WriteFields(JsonObject o)
    {
        o.Add("a", friend_user_id);
    }

    protected internal override void ReadFields(JsonObject j)
    {
        // A missing or null "a" leaves friend_user_id at its current value, which is 0 on a fresh
        // instance.
        if (j.TryGet("a", out var _a) && _a is not null)
        {
            friend_user_id = ChatCodec.ToInt(_a);
        }
    }

    protected internal override void VerifyLengths()
    {
    }
}
