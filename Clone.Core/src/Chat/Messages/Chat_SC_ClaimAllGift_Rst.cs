/*
 * Holds an integer JQ, a nested Chat_IntArray of ids and a response code under JSON keys "a", "b"
 * and "c". Writing turns the nested array into JSON through its own EncodeToJson and turns the
 * enum into an int. Reading reverses both, decoding the array into the instance created with the
 * message.
 */
namespace Clone.Core.Chat.Messages {
using System;
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;

/// <summary>
/// Message 'Chat_SC_ClaimAllGift_Rst' (ID 12308).
/// </summary>
public sealed class Chat_SC_ClaimAllGift_Rst : ChatMessage {
    public const int MsgID = 12308;
    public const string LuaClass = "Chat_SC_ClaimAllGift_Rst";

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

    public static readonly ChatField[] Fid2Field = new ChatField[] {
        new ChatField("a", "JQ", ChatFieldKind.Base, "int", 1, 0, 0),
        new ChatField("b", "claim_ids", ChatFieldKind.Custom, "Chat_IntArray", 1, 0, 0),
        new ChatField("c", "code", ChatFieldKind.Enum, "Chat_EResponseCode", 1, 0, 0),
    };

    protected internal override void WriteFields(JsonObject o) {
        o.Add("a", this.JQ);
        // The nested array supplies its own JSON form, and the message only places it under "b".
        o.Add("b", this.claim_ids.EncodeToJson());
        o.Add("c", (int)this.code);
    }

    protected internal override void ReadFields(JsonObject j) {
        object _v;
        if (j.TryGet("a", out _v) && _v != null) {
            this.JQ = ChatCodec.ToInt(_v);
        }
        if (j.TryGet("b", out _v) && _v != null) {
            // The value is decoded into the claim_ids object created with the message, which is
            // never replaced. The field name goes to AsObject along with the raw value.
            this.claim_ids.DecodeFromJson(ChatCodec.AsObject(_v, "claim_ids"));
        }
        if (j.TryGet("c", out _v) && _v != null) {
            // Any integer casts to the enum without error, so codes outside its named members pass
            // through. Without "c", code stays Invalid.
            this.code = (Chat_EResponseCode)ChatCodec.ToInt(_v);
        }
    }

    protected internal override void VerifyLengths() {
        // Length rules for the nested ids are left to Chat_IntArray, since JQ and code have none.
        this.claim_ids.VerifyFieldLength();
    }
}


}
