/*
 * Maps one integer page number to and from JSON key "a". A single Fid2Field entry describes it,
 * and there are no length checks.
 */
namespace Clone.Core.Chat.Messages {
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;

/// <summary>
/// Message 'Chat_CS_PullRedpackHistory_Cmd' (ID 12325).
/// </summary>
public sealed class Chat_CS_PullRedpackHistory_Cmd : ChatMessage {
    public const int MsgID = 12325;
    public const string LuaClass = "Chat_CS_PullRedpackHistory_Cmd";

    /// <summary>
    /// field: page (int)
    /// </summary>
    public int page = 0;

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
    /// Key "a" here must match the key used in WriteFields and ReadFields for page.
    /// </summary>
    public static readonly ChatField[] Fid2Field = new ChatField[] {
        new ChatField("a", "page", ChatFieldKind.Base, "int", 1, 0, 0),
    };

    protected internal override void WriteFields(JsonObject o) {
        o.Add("a", this.page);
    }

    protected internal override void ReadFields(JsonObject j) {
        object _v;
        // A missing or null "a" leaves page unchanged, so a decoded message with no page reads as
        // 0.
        if (j.TryGet("a", out _v) && _v != null) {
            this.page = ChatCodec.ToInt(_v);
        }
    }

    /// <summary>
    /// Nothing to verify, since page is a plain int.
    /// </summary>
    protected internal override void VerifyLengths() {
    }
}


}
