/*
 * Maps the integer current_apply to and from JSON key "a". With no strings or nested objects,
 * VerifyLengths has nothing to do.
 */
namespace Clone.Core.Chat.Messages {
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;

/// <summary>
/// Message 'Chat_SC_ApplyInfo_Msg' (ID 12309).
/// </summary>
public sealed class Chat_SC_ApplyInfo_Msg : ChatMessage {
    public const int MsgID = 12309;
    public const string LuaClass = "Chat_SC_ApplyInfo_Msg";

    /// <summary>
    /// field: current_apply (int)
    /// </summary>
    public int current_apply = 0;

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
    /// Fields returns this same static array for every instance.
    /// </summary>
    public static readonly ChatField[] Fid2Field = new ChatField[] {
        new ChatField("a", "current_apply", ChatFieldKind.Base, "int", 1, 0, 0),
    };

    protected internal override void WriteFields(JsonObject o) {
        o.Add("a", this.current_apply);
    }

    protected internal override void ReadFields(JsonObject j) {
        object _v;
        // current_apply is only overwritten when "a" is present and non-null. Otherwise it keeps
        // 0, or whatever was set before decoding.
        if (j.TryGet("a", out _v) && _v != null) {
            this.current_apply = ChatCodec.ToInt(_v);
        }
    }

    /// <summary>
    /// No field here has a length bound.
    /// </summary>
    protected internal override void VerifyLengths() {
    }
}


}
