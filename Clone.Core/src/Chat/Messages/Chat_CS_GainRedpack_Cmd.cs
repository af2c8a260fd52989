/*
 * Carries one string id that is written to and read from JSON key "a". VerifyLengths caps it at
 * 64, the same limit its Fid2Field entry records.
 */
namespace Clone.Core.Chat.Messages {
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;

/// <summary>
/// Message 'Chat_CS_GainRedpack_Cmd' (ID 12327).
/// </summary>
public sealed class Chat_CS_GainRedpack_Cmd : ChatMessage {
    public const int MsgID = 12327;
    public const string LuaClass = "Chat_CS_GainRedpack_Cmd";

    /// <summary>
    /// field: redpack_id (string, max 64)
    /// </summary>
    public string redpack_id = "";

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
        new ChatField("a", "redpack_id", ChatFieldKind.Base, "string", 1, 64, 0),
    };

    protected internal override void WriteFields(JsonObject o) {
        o.Add("a", this.redpack_id);
    }

    protected internal override void ReadFields(JsonObject j) {
        object _v;
        // An absent or null "a" keeps the current id, which is the empty string on a new instance.
        if (j.TryGet("a", out _v) && _v != null) {
            this.redpack_id = ChatCodec.ToStr(_v);
        }
    }

    protected internal override void VerifyLengths() {
        // The returned value replaces the field, so whatever ClampString gives back is what gets
        // sent. The field name is passed along with the value and the limit.
        this.redpack_id = ChatCodec.ClampString(this.redpack_id, 64, "redpack_id");
    }
}


}
