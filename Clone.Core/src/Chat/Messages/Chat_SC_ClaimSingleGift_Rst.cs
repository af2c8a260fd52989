/*
 * Holds an integer JQ, a nested list of claimed ids and a response code, mapped to JSON keys "a",
 * "b" and "c". The nested list handles its own JSON form and length checks. The code crosses the
 * wire as an int and is cast back when read.
 */
namespace Clone.Core.Chat.Messages {
using System;
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;

/// <summary>
/// Message 'Chat_SC_ClaimSingleGift_Rst' (ID 12306).
/// </summary>
public sealed class Chat_SC_ClaimSingleGift_Rst : ChatMessage {
    public const int MsgID = 12306;
    public const string LuaClass = "Chat_SC_ClaimSingleGift_Rst";

    /// <summary>
    /// field: JQ (int)
    /// </summary>
    public int JQ = 0;

    /// <summary>
    /// 已领取的ID列表
    /// </summary>
    public Chat_IntArray claim_ids = new Chat_IntArray();

    /// <summary>
    /// field: code (response_code)
    /// </summary>
    public Chat_EResponseCode code = Chat_EResponseCode.Invalid;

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
    /// The "c" entry is of Enum kind, matching the int cast used for code in WriteFields and
    /// ReadFields.
    /// </summary>
    public static readonly ChatField[] Fid2Field = new ChatField[] {
        new ChatField("a", "JQ", ChatFieldKind.Base, "int", 1, 0, 0),
        new ChatField("b", "claim_ids", ChatFieldKind.Custom, "Chat_IntArray", 1, 0, 0),
        new ChatField("c", "code", ChatFieldKind.Enum, "Chat_EResponseCode", 1, 0, 0),
    };

    protected internal override void WriteFields(JsonObject o) {
        o.Add("a", this.JQ);
        o.Add("b", this.claim_ids.EncodeToJson());
        o.Add("c", (int)this.code);
    }

    protected internal override void ReadFields(JsonObject j) {
        object _v;
        if (j.TryGet("a", out _v) && _v != null) {
            this.JQ = ChatCodec.ToInt(_v);
        }
        if (j.TryGet("b", out _v) && _v != null) {
            // claim_ids is filled from the nested JSON object rather than reassigned, so the
            // instance created with the message is kept.
            this.claim_ids.DecodeFromJson(ChatCodec.AsObject(_v, "claim_ids"));
        }
        if (j.TryGet("c", out _v) && _v != null) {
            // If "c" is absent, code stays at its initial value, Invalid. A number with no named
            // member still casts without error.
            this.code = (Chat_EResponseCode)ChatCodec.ToInt(_v);
        }
    }

    protected internal override void VerifyLengths() {
        // Only claim_ids has length rules, because JQ and code are plain numbers.
        this.claim_ids.VerifyFieldLength();
    }
}


}
