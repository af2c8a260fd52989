/*
 * Carries a string key and an integer flag, written to JSON keys "a" and "b" and read back from
 * them. Only the string has a limit: VerifyLengths caps notice_key at 64, the same number its
 * Fid2Field entry holds.
 */
namespace Clone.Core.Chat.Messages {
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;

/// <summary>
/// Message 'Chat_CS_SendReliefGiftSuccess_Cmd' (ID 12323).
/// </summary>
public sealed class Chat_CS_SendReliefGiftSuccess_Cmd : ChatMessage {
    public const int MsgID = 12323;
    public const string LuaClass = "Chat_CS_SendReliefGiftSuccess_Cmd";

    /// <summary>
    /// 通知字段,可匹配多语言
    /// field: notice_key (string, max 64)
    /// </summary>
    public string notice_key = "";

    /// <summary>
    /// 是否需要广播给其他客户端
    /// field: need_broast (int)
    /// </summary>
    public int need_broast = 0;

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
        new ChatField("a", "notice_key", ChatFieldKind.Base, "string", 1, 64, 0),
        new ChatField("b", "need_broast", ChatFieldKind.Base, "int", 1, 0, 0),
    };

    protected internal override void WriteFields(JsonObject o) {
        o.Add("a", this.notice_key);
        o.Add("b", this.need_broast);
    }

    protected internal override void ReadFields(JsonObject j) {
        object _v;
        // On a new instance, absent or null keys leave notice_key at "" and need_broast at 0.
        if (j.TryGet("a", out _v) && _v != null) {
            this.notice_key = ChatCodec.ToStr(_v);
        }
        if (j.TryGet("b", out _v) && _v != null) {
            this.need_broast = ChatCodec.ToInt(_v);
        }
    }

    protected internal override void VerifyLengths() {
        // need_broast is not checked, because only the string field has a length to enforce. The
        // result of ClampString replaces the stored key.
        this.notice_key = ChatCodec.ClampString(this.notice_key, 64, "notice_key");
    }
}


}
