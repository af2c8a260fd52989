/*
 * Carries a sender's player info, a string id, a text, a gain state, a nested list of gain entries
 * and three integer counts under JSON keys "a" through "h". Nested objects encode and decode
 * themselves, and the state enum travels as an int. The text is the one field converted to and
 * from Base64 on the wire. VerifyLengths clamps both strings and hands the nested objects their
 * own checks.
 */
namespace Clone.Core.Chat.Messages {
using System;
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;

/// <summary>
/// Message 'Chat_SC_GainRedpack_Rst' (ID 12328).
/// </summary>
public sealed class Chat_SC_GainRedpack_Rst : ChatMessage {
    public const int MsgID = 12328;
    public const string LuaClass = "Chat_SC_GainRedpack_Rst";

    /// <summary>
    /// 红包发送者
    /// </summary>
    public Chat_PlayerInfo send_player_info = new Chat_PlayerInfo();

    /// <summary>
    /// field: redpack_id (string, max 64)
    /// </summary>
    public string redpack_id = "";

    /// <summary>
    /// 红包文本内容 field: redpack_text (string, max 256; base64 on the wire)
    /// </summary>
    public string redpack_text = "";

    /// <summary>
    /// field: gain_state (redpack_gain_state)
    /// </summary>
    public Chat_ERedpackGainState gain_state;

    /// <summary>
    /// 领取者列表
    /// </summary>
    public Chat_RedpackGainInfoArray gain_info_arr = new Chat_RedpackGainInfoArray();

    /// <summary>
    /// 红包总个数
    /// field: total_nums (int)
    /// </summary>
    public int total_nums = 0;

    /// <summary>
    /// 自己领的金额 field: gain_gold (int)
    /// </summary>
    public int gain_gold = 0;

    /// <summary>
    /// 自己领到的个数 field: gain_nums (int)
    /// </summary>
    public int gain_nums = 0;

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
    /// Each letter here must match the key used for the same field in WriteFields and ReadFields.
    /// The 64 and 256 are the limits VerifyLengths passes to ClampString.
    /// </summary>
    public static readonly ChatField[] Fid2Field = new ChatField[] {
        new ChatField("a", "send_player_info", ChatFieldKind.Custom, "Chat_PlayerInfo", 1, 0, 0),
        new ChatField("b", "redpack_id", ChatFieldKind.Base, "string", 1, 64, 0),
        new ChatField("c", "redpack_text", ChatFieldKind.Base, "string", 1, 256, 3),
        new ChatField("d", "gain_state", ChatFieldKind.Enum, "Chat_ERedpackGainState", 1, 0, 0),
        new ChatField("e", "gain_info_arr", ChatFieldKind.Custom, "Chat_RedpackGainInfoArray", 1, 0, 0),
        new ChatField("f", "total_nums", ChatFieldKind.Base, "int", 1, 0, 0),
        new ChatField("g", "gain_gold", ChatFieldKind.Base, "int", 1, 0, 0),
        new ChatField("h", "gain_nums", ChatFieldKind.Base, "int", 1, 0, 0),
    };

    protected internal override void WriteFields(JsonObject o) {
        o.Add("a", this.send_player_info.EncodeToJson());
        o.Add("b", this.redpack_id);
        // Only the text is Base64-encoded before adding. The JSON therefore holds the encoded
        // form, while redpack_text keeps the plain string.
        o.Add("c", ChatCodec.ToBase64(this.redpack_text));
        // gain_state has no initializer, so an unset one is written as the enum's zero value.
        o.Add("d", (int)this.gain_state);
        o.Add("e", this.gain_info_arr.EncodeToJson());
        o.Add("f", this.total_nums);
        o.Add("g", this.gain_gold);
        o.Add("h", this.gain_nums);
    }

    protected internal override void ReadFields(JsonObject j) {
        object _v;
        if (j.TryGet("a", out _v) && _v != null) {
            this.send_player_info.DecodeFromJson(ChatCodec.AsObject(_v, "send_player_info"));
        }
        if (j.TryGet("b", out _v) && _v != null) {
            this.redpack_id = ChatCodec.ToStr(_v);
        }
        if (j.TryGet("c", out _v) && _v != null) {
            // This is the reverse of the ToBase64 step in WriteFields, so a payload must carry the
            // text in encoded form.
            this.redpack_text = ChatCodec.FromBase64(_v);
        }
        if (j.TryGet("d", out _v) && _v != null) {
            // Any integer casts to Chat_ERedpackGainState. Without "d" the field keeps its current
            // value, which is the enum's zero on a fresh instance.
            this.gain_state = (Chat_ERedpackGainState)ChatCodec.ToInt(_v);
        }
        if (j.TryGet("e", out _v) && _v != null) {
            // Nested objects decode into the instances created with the message instead of new
            // ones.
            this.gain_info_arr.DecodeFromJson(ChatCodec.AsObject(_v, "gain_info_arr"));
        }
        if (j.TryGet("f", out _v) && _v != null) {
            this.total_nums = ChatCodec.ToInt(_v);
        }
        if (j.TryGet("g", out _v) && _v != null) {
            this.gain_gold = ChatCodec.ToInt(_v);
        }
        if (j.TryGet("h", out _v) && _v != null) {
            this.gain_nums = ChatCodec.ToInt(_v);
        }
    }

    protected internal override void VerifyLengths() {
        this.send_player_info.VerifyFieldLength();
        this.redpack_id = ChatCodec.ClampString(this.redpack_id, 64, "redpack_id");
        // This clamps the plain text held in the field, so the 256 limit is measured on the
        // decoded string, not on its longer Base64 form.
        this.redpack_text = ChatCodec.ClampString(this.redpack_text, 256, "redpack_text");
        // The three counts need no check, while the nested player info and gain list run their own
        // VerifyFieldLength.
        this.gain_info_arr.VerifyFieldLength();
    }
}


}
