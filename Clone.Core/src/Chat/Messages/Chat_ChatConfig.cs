/*
 * Chat settings message made of nine integer fields for world and private chat, mapped one-to-one
 * onto keys a through i. WriteFields, ReadFields and Fid2Field list the keys in the same order, so
 * adding a setting means adding a matching entry to all three with a fresh key. There are no
 * strings or lists, so VerifyLengths has nothing to check.
 */
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;

namespace Clone.Core.Chat.Messages
{
    public sealed class Chat_ChatConfig : ChatMessage
    {
        /// <summary>
        /// Shared with every other message here except the heartbeat ping, so msg_id alone does not
        /// identify this type; GetMsgName returns its own class name.
        /// </summary>
        public const int MsgID = 0;
        public const string LuaClass = "Chat_ChatConfig";

        public int chat_on_world_cd;
        public int chat_on_private_cd;
        public int chat_on_world_vip_level_limit;
        public int chat_on_private_vip_level_limit;
        public int chat_on_world_speak_long_cd;
        public int chat_on_private_speak_long_cd;
        public int chat_max_private_record_count;
        public int chat_on_world_voice;
        public int chat_on_world_play_vip_level_limit;

        public override int msg_id => MsgID;
        public override string GetMsgName() => LuaClass;

        public override ChatField[] Fields => Fid2Field;

        protected internal override void WriteFields(JsonObject o)
        {
            o.Add("a", chat_on_world_cd);
            o.Add("b", chat_on_private_cd);
            o.Add("c", chat_on_world_vip_level_limit);
            o.Add("d", chat_on_private_vip_level_limit);
            o.Add("e", chat_on_world_speak_long_cd);
            o.Add("f", chat_on_private_speak_long_cd);
            o.Add("g", chat_max_private_record_count);
            o.Add("h", chat_on_world_voice);
            o.Add("i", chat_on_world_play_vip_level_limit);
        }

        protected internal override void ReadFields(JsonObject j)
        {
            object v;
            // Each read is guarded separately, so a partial object updates only the keys it holds
            // and leaves the rest at their previous values, 0 for a new instance.
            if (j.TryGet("a", out v) && v != null) chat_on_world_cd = ChatCodec.ToInt(v);
            if (j.TryGet("b", out v) && v != null) chat_on_private_cd = ChatCodec.ToInt(v);
            if (j.TryGet("c", out v) && v != null) chat_on_world_vip_level_limit = ChatCodec.ToInt(v);
            if (j.TryGet("d", out v) && v != null) chat_on_private_vip_level_limit = ChatCodec.ToInt(v);
            if (j.TryGet("e", out v) && v != null) chat_on_world_speak_long_cd = ChatCodec.ToInt(v);
            if (j.TryGet("f", out v) && v != null) chat_on_private_speak_long_cd = ChatCodec.ToInt(v);
            if (j.TryGet("g", out v) && v != null) chat_max_private_record_count = ChatCodec.ToInt(v);
            if (j.TryGet("h", out v) && v != null) chat_on_world_voice = ChatCodec.ToInt(v);
            if (j.TryGet("i", out v) && v != null) chat_on_world_play_vip_level_limit = ChatCodec.ToInt(v);
        }

        /// <summary>
        /// Empty because every field is an int whose Fid2Field entry carries a count of 1 and a
        /// length of 0.
        /// </summary>
        protected internal override void VerifyLengths()
        {
        }

        /// <summary>
        /// Static and shared: Fields returns this same array instance to every caller and every
        /// instance, so changing an entry at run time would affect them all.
        /// </summary>
        public static readonly ChatField[] Fid2Field = new ChatField[]
        {
            new ChatField("a", "chat_on_world_cd", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("b", "chat_on_private_cd", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("c", "chat_on_world_vip_level_limit", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("d", "chat_on_private_vip_level_limit", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("e", "chat_on_world_speak_long_cd", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("f", "chat_on_private_speak_long_cd", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("g", "chat_max_private_record_count", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("h", "chat_on_world_voice", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("i", "chat_on_world_play_vip_level_limit", ChatFieldKind.Base, "int", 1, 0, 0),
        };
    }
}
