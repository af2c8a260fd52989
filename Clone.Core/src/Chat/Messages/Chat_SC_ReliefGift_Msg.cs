/*
 * Pairs two Chat_PlayerInfo objects, one as sender and one as receiver, with an integer gift id
 * under JSON keys "a", "b" and "c". Both player objects are created with the message, encode
 * themselves on write, are decoded in place on read and check their own lengths.
 */
namespace Clone.Core.Chat.Messages {
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;

/// <summary>
/// Message 'Chat_SC_ReliefGift_Msg' (ID 12324).
/// </summary>
public sealed class Chat_SC_ReliefGift_Msg : ChatMessage {
    public const int MsgID = 12324;
    public const string LuaClass = "Chat_SC_ReliefGift_Msg";

    /// <summary>
    /// 发送者信息
    /// </summary>
    public Chat_PlayerInfo send_player_info = new Chat_PlayerInfo();

    /// <summary>
    /// 接收者信息
    /// </summary>
    public Chat_PlayerInfo receive_player_info = new Chat_PlayerInfo();

    /// <summary>
    /// field: gift_id (int)
    /// </summary>
    public int gift_id = 0;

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
    /// Both player entries share a type, so only the key tells them apart. Swapping "a" and "b" in
    /// one place would exchange sender and receiver.
    /// </summary>
    public static readonly ChatField[] Fid2Field = new ChatField[] {
        new ChatField("a", "send_player_info", ChatFieldKind.Custom, "Chat_PlayerInfo", 1, 0, 0),
        new ChatField("b", "receive_player_info", ChatFieldKind.Custom, "Chat_PlayerInfo", 1, 0, 0),
        new ChatField("c", "gift_id", ChatFieldKind.Base, "int", 1, 0, 0),
    };

    protected internal override void WriteFields(JsonObject o) {
        o.Add("a", this.send_player_info.EncodeToJson());
        o.Add("b", this.receive_player_info.EncodeToJson());
        o.Add("c", this.gift_id);
    }

    protected internal override void ReadFields(JsonObject j) {
        object _v;
        if (j.TryGet("a", out _v) && _v != null) {
            this.send_player_info.DecodeFromJson(ChatCodec.AsObject(_v, "send_player_info"));
        }
        if (j.TryGet("b", out _v) && _v != null) {
            // Each player object is read separately. A payload missing "b" still fills the sender
            // and leaves the receiver as constructed.
            this.receive_player_info.DecodeFromJson(ChatCodec.AsObject(_v, "receive_player_info"));
        }
        if (j.TryGet("c", out _v) && _v != null) {
            this.gift_id = ChatCodec.ToInt(_v);
        }
    }

    protected internal override void VerifyLengths() {
        // gift_id has no limit, so only the two nested objects are checked.
        this.send_player_info.VerifyFieldLength();
        this.receive_player_info.VerifyFieldLength();
    }
}


}
