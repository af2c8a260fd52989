/*
 * Maps one integer scene id to and from JSON key "a". The Fid2Field table, WriteFields and
 * ReadFields all refer to that key, and there is no length rule to apply.
 */
namespace Clone.Core.Chat.Messages {
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;

/// <summary>
/// Message 'Chat_CS_PlayerSceneChange_Cmd' (ID 12322).
/// </summary>
public sealed class Chat_CS_PlayerSceneChange_Cmd : ChatMessage {
    public const int MsgID = 12322;
    public const string LuaClass = "Chat_CS_PlayerSceneChange_Cmd";

    /// <summary>
    /// field: scene_id (int)
    /// </summary>
    public int scene_id = 0;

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
        new ChatField("a", "scene_id", ChatFieldKind.Base, "int", 1, 0, 0),
    };

    protected internal override void WriteFields(JsonObject o) {
        o.Add("a", this.scene_id);
    }

    protected internal override void ReadFields(JsonObject j) {
        object _v;
        // Without the key, or with a null value, scene_id stays at its previous value, which is 0
        // when newly built.
        if (j.TryGet("a", out _v) && _v != null) {
            this.scene_id = ChatCodec.ToInt(_v);
        }
    }

    /// <summary>
    /// Does nothing, because the message has no string or nested fields to limit.
    /// </summary>
    protected internal override void VerifyLengths() {
    }
}


}
