/*
 * Wraps one Chat_FifaMatchInfo object under JSON key "a". Its encoding, decoding and length checks
 * are all handed to that object's own methods.
 */
namespace Clone.Core.Chat.Messages {
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;

/// <summary>
/// Message 'Chat_SC_FifaRefresh_Notice' (ID 12312).
/// </summary>
public sealed class Chat_SC_FifaRefresh_Notice : ChatMessage {
    public const int MsgID = 12312;
    public const string LuaClass = "Chat_SC_FifaRefresh_Notice";

    /// <summary>
    /// 战报数据
    /// </summary>
    public Chat_FifaMatchInfo data = new Chat_FifaMatchInfo();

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

    /// <summary>
    /// The entry lists "a" as Custom with type name Chat_FifaMatchInfo, matching the nested object
    /// that WriteFields and ReadFields handle.
    /// </summary>
    public static readonly ChatField[] Fid2Field = new ChatField[] {
        new ChatField("a", "data", ChatFieldKind.Custom, "Chat_FifaMatchInfo", 1, 0, 0),
    };

    protected internal override void WriteFields(JsonObject o) {
        o.Add("a", this.data.EncodeToJson());
    }

    protected internal override void ReadFields(JsonObject j) {
        object _v;
        if (j.TryGet("a", out _v) && _v != null) {
            // Decoding writes into the existing data object, and a missing or null "a" leaves it
            // untouched.
            this.data.DecodeFromJson(ChatCodec.AsObject(_v, "data"));
        }
    }

    protected internal override void VerifyLengths() {
        // Only the nested object can have limits, so the check is passed to it.
        this.data.VerifyFieldLength();
    }
}


}
