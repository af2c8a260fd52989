/*
 * Maps an integer channel id and a content string to JSON keys "a" and "b". Decoding reads each
 * key independently, and VerifyLengths caps content at 1024, matching the limit in its Fid2Field
 * entry.
 */
namespace Clone.Core.Chat.Messages {
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;

/// <summary>
/// Message 'Chat_SC_Channel_Notice' (ID 12313).
/// </summary>
public sealed class Chat_SC_Channel_Notice : ChatMessage {
    public const int MsgID = 12313;
    public const string LuaClass = "Chat_SC_Channel_Notice";

    /// <summary>
    /// 公告栏_id
    /// field: channel_id (int)
    /// </summary>
    public int channel_id = 0;

    /// <summary>
    /// 公告栏_内容
    /// field: content (string, max 1024)
    /// </summary>
    public string content = "";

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
    /// The 1024 on the content entry and the 1024 passed in VerifyLengths need to change together.
    /// </summary>
    public static readonly ChatField[] Fid2Field = new ChatField[] {
        new ChatField("a", "channel_id", ChatFieldKind.Base, "int", 1, 0, 0),
        new ChatField("b", "content", ChatFieldKind.Base, "string", 1, 1024, 0),
    };

    protected internal override void WriteFields(JsonObject o) {
        o.Add("a", this.channel_id);
        o.Add("b", this.content);
    }

    protected internal override void ReadFields(JsonObject j) {
        object _v;
        if (j.TryGet("a", out _v) && _v != null) {
            this.channel_id = ChatCodec.ToInt(_v);
        }
        // A payload carrying only "a" updates channel_id and, on a new instance, leaves content as
        // "".
        if (j.TryGet("b", out _v) && _v != null) {
            this.content = ChatCodec.ToStr(_v);
        }
    }

    protected internal override void VerifyLengths() {
        // channel_id needs no check, and the clamped content replaces the original string.
        this.content = ChatCodec.ClampString(this.content, 1024, "content");
    }
}


}
