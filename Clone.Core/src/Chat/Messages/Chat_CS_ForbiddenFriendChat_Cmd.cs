/*
 * Holds a friend's user id and an integer state, and maps them to and from JSON keys "a" and "b".
 * The Fid2Field entries, WriteFields and ReadFields must keep the same key-to-field pairing.
 * Otherwise a value written by one side lands in the wrong field on the other.
 */
namespace Clone.Core.Chat.Messages {
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;

/// <summary>
/// Message 'Chat_CS_ForbiddenFriendChat_Cmd' (ID 12310).
/// </summary>
public sealed class Chat_CS_ForbiddenFriendChat_Cmd : ChatMessage {
    public const int MsgID = 12310;
    public const string LuaClass = "Chat_CS_ForbiddenFriendChat_Cmd";

    /// <summary>
    /// 好友user_id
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
    /// Every instance shares this array through Fields, which returns the array itself and not a
    /// copy.
    /// </summary>
    public static readonly ChatField[] Fid2Field = new ChatField[] {
        new ChatField("a", "friend_user_id", ChatFieldKind.Base, "int", 1, 0, 0),
        new ChatField("b", "friend_state", ChatFieldKind.Base, "int", 1, 0, 0),
    };

    protected internal override void WriteFields(JsonObject o) {
        o.Add("a", this.friend_user_id);
        o.Add("b", this.friend_state);
    }

    protected internal override void ReadFields(JsonObject j) {
        object _v;
        // Each key is looked up on its own. A payload with only "b" still sets friend_state and
        // leaves friend_user_id unchanged.
        if (j.TryGet("a", out _v) && _v != null) {
            this.friend_user_id = ChatCodec.ToInt(_v);
        }
        if (j.TryGet("b", out _v) && _v != null) {
            this.friend_state = ChatCodec.ToInt(_v);
        }
    }

    /// <summary>
    /// Empty because both fields are plain ints with nothing to clamp.
    /// </summary>
    protected internal override void VerifyLengths() {
    }
}


}
