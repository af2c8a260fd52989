/*
 * Carries a single integer parameter between this message and a JSON object. WriteFields stores it
 * under key "a", ReadFields reads it back from the same key, and the Fid2Field table describes
 * that one entry.
 */
namespace Clone.Core.Chat.Messages {
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;

/// <summary>
/// Message 'Chat_CS_ClaimAllGift_Cmd' (ID 12307).
/// </summary>
public sealed class Chat_CS_ClaimAllGift_Cmd : ChatMessage {
    public const int MsgID = 12307;
    public const string LuaClass = "Chat_CS_ClaimAllGift_Cmd";

    /// <summary>
    /// 参数
    /// field: param (int)
    /// </summary>
    public int param = 0;

    public override int msg_id {
        get {
            return MsgID;
        }
    }

    public override string GetMsgName() {
        return LuaClass;
    }

    public override ChatField[] Fields {
        get {
            return Fid2Field;
        }
    }

    public static readonly ChatField[] Fid2Field = new ChatField[] {
        new ChatField("a", "param", ChatFieldKind.Base, "int", 1, 0, 0),
    };

    protected internal override void WriteFields(JsonObject o) {
        o.Add("a", this.param);
    }

    protected internal override void ReadFields(JsonObject j) {
        object _v;
        // A missing "a" key or a null value leaves param as it was, which is 0 on a fresh
        // instance.
        if (j.TryGet("a", out _v) && _v != null) {
            this.param = ChatCodec.ToInt(_v);
        }
    }

    /// <summary>
    /// Does nothing, since the only field is an int and the table gives it no length to enforce.
    /// </summary>
    protected internal override void VerifyLengths() {
    }
}


}
