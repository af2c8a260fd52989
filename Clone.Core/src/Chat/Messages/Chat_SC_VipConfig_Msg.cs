/*
 * Wraps one Chat_VipConfigArray under JSON key "a". Encoding, in-place decoding and length checks
 * are all handed to that array.
 */
namespace Clone.Core.Chat.Messages {
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;

/// <summary>
/// Message 'Chat_SC_VipConfig_Msg' (ID 12320).
/// </summary>
public sealed class Chat_SC_VipConfig_Msg : ChatMessage {
    public const int MsgID = 12320;
    public const string LuaClass = "Chat_SC_VipConfig_Msg";

    /// <summary>
    /// vip配置
    /// </summary>
    public Chat_VipConfigArray data = new Chat_VipConfigArray();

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
    /// A single Custom entry, matching the one nested field written and read below.
    /// </summary>
    public static readonly ChatField[] Fid2Field = new ChatField[] {
        new ChatField("a", "data", ChatFieldKind.Custom, "Chat_VipConfigArray", 1, 0, 0),
    };

    protected internal override void WriteFields(JsonObject o) {
        o.Add("a", this.data.EncodeToJson());
    }

    protected internal override void ReadFields(JsonObject j) {
        object _v;
        if (j.TryGet("a", out _v) && _v != null) {
            // Without a non-null "a", data keeps the array built at construction. With one, the
            // array decodes the nested object itself.
            this.data.DecodeFromJson(ChatCodec.AsObject(_v, "data"));
        }
    }

    protected internal override void VerifyLengths() {
        // No limits apply at this level, because the nested array checks its own entries.
        this.data.VerifyFieldLength();
    }
}


}
