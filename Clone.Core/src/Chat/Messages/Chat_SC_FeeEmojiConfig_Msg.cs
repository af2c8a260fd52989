/*
 * Wraps a single Chat_FeeEmojiConfigArray under JSON key "a". Writing asks the array for its JSON
 * form, reading decodes into the array already held, and length checks are left to the array.
 */
namespace Clone.Core.Chat.Messages {
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;

/// <summary>
/// Message 'Chat_SC_FeeEmojiConfig_Msg' (ID 12321).
/// </summary>
public sealed class Chat_SC_FeeEmojiConfig_Msg : ChatMessage {
    public const int MsgID = 12321;
    public const string LuaClass = "Chat_SC_FeeEmojiConfig_Msg";

    /// <summary>
    /// 付费表情配置
    /// </summary>
    public Chat_FeeEmojiConfigArray data = new Chat_FeeEmojiConfigArray();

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
        new ChatField("a", "data", ChatFieldKind.Custom, "Chat_FeeEmojiConfigArray", 1, 0, 0),
    };

    protected internal override void WriteFields(JsonObject o) {
        o.Add("a", this.data.EncodeToJson());
    }

    protected internal override void ReadFields(JsonObject j) {
        object _v;
        if (j.TryGet("a", out _v) && _v != null) {
            // If "a" is absent or null, data stays as the instance built at construction,
            // untouched.
            this.data.DecodeFromJson(ChatCodec.AsObject(_v, "data"));
        }
    }

    protected internal override void VerifyLengths() {
        // The message has no limits of its own, so all checking happens in the nested array's
        // VerifyFieldLength.
        this.data.VerifyFieldLength();
    }
}


}
