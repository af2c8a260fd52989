/*
 * Carries a response code, a friend's user id and an integer state under JSON keys "a", "b" and
 * "c". The code travels as an int and is cast back to Chat_EResponseCode on reading. Each key is
 * read independently, so absent ones keep their defaults, and no field has a length to check.
 */
namespace Clone.Core.Chat.Messages {
using System;
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;

/// <summary>
/// Message 'Chat_SC_ForbiddenFriendChat_Rst' (ID 12311).
/// </summary>
public sealed class Chat_SC_ForbiddenFriendChat_Rst : ChatMessage {
    public const int MsgID = 12311;
    public const string LuaClass = "Chat_SC_ForbiddenFriendChat_Rst";

    /// <summary>
    /// field: code (response_code)
    /// </summary>
    public Chat_EResponseCode code = Chat_EResponseCode.Invalid;

    /// <summary>
    /// 好友uid
    /// field: friend_user_id (int)
    /// </summary>
    public int friend_user_id = 0;

    /// <summary>
    /// 屏蔽状态
    /// field: friend_state (int)
    /// </summary>
    public int friend_state = 0;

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
    /// The key order here is code, then user id, then state. WriteFields and ReadFields must use
    /// the same letters for the same fields.
    /// </summary>
    public static readonly ChatField[] Fid2Field = new ChatField[] {
        new ChatField("a", "code", ChatFieldKind.Enum, "Chat_EResponseCode", 1, 0, 0),
        new ChatField("b", "friend_user_id", ChatFieldKind.Base, "int", 1, 0, 0),
        new ChatField("c", "friend_state", ChatFieldKind.Base, "int", 1, 0, 0),
    };

    protected internal override void WriteFields(JsonObject o) {
        o.Add("a", (int)this.code);
        o.Add("b", this.friend_user_id);
        o.Add("c", this.friend_state);
    }

    protected internal override void ReadFields(JsonObject j) {
        object _v;
        if (j.TryGet("a", out _v) && _v != null) {
            // An integer with no named Chat_EResponseCode member still casts without error. If "a"
            // is missing, code stays Invalid.
            this.code = (Chat_EResponseCode)ChatCodec.ToInt(_v);
        }
        if (j.TryGet("b", out _v) && _v != null) {
            this.friend_user_id = ChatCodec.ToInt(_v);
        }
        if (j.TryGet("c", out _v) && _v != null) {
            this.friend_state = ChatCodec.ToInt(_v);
        }
    }

    /// <summary>
    /// Empty because all three fields are ints or an enum.
    /// </summary>
    protected internal override void VerifyLengths() {
    }
}


}
