/*
 * Wraps one nested Chat_RedpackMainInfoArray under JSON key "a". The message adds no fields of its
 * own, so encoding, decoding and length checks all pass through to that array.
 */
namespace Clone.Core.Chat.Messages {
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;

/// <summary>
/// Message 'Chat_SC_RedpackHistory_Rst' (ID 12326).
/// </summary>
public sealed class Chat_SC_RedpackHistory_Rst : ChatMessage {
    public const int MsgID = 12326;
    public const string LuaClass = "Chat_SC_RedpackHistory_Rst";

    /// <summary>
    /// 红包历史
    /// </summary>
    public Chat_RedpackMainInfoArray redpack_arr = new Chat_RedpackMainInfoArray();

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
        new ChatField("a", "redpack_arr", ChatFieldKind.Custom, "Chat_RedpackMainInfoArray", 1, 0, 0),
    };

    protected internal override void WriteFields(JsonObject o) {
        // The array's own JSON form is stored as the value of "a".
        o.Add("a", this.redpack_arr.EncodeToJson());
    }

    protected internal override void ReadFields(JsonObject j) {
        object _v;
        if (j.TryGet("a", out _v) && _v != null) {
            // A missing or null "a" leaves redpack_arr as built by the constructor. Otherwise it
            // is decoded in place.
            this.redpack_arr.DecodeFromJson(ChatCodec.AsObject(_v, "redpack_arr"));
        }
    }

    protected internal override void VerifyLengths() {
        // All limits live inside the nested array.
        this.redpack_arr.VerifyFieldLength();
    }
}


}
