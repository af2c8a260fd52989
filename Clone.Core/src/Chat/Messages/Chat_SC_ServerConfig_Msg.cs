/*
 * Message 12302 carrying two nested configuration objects, a Chat_RobotConfig under "a" and a
 * Chat_RedpackConfig under "b". The class only places them under their keys, and each object
 * encodes, decodes and length-checks itself. Every method handles the two objects in the same
 * order.
 */
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;

namespace Clone.Core.Chat.Messages;

public sealed class Chat_SC_ServerConfig_Msg : ChatMessage
{
    public const int MsgID = 12302;
    public const string LuaClass = "Chat_SC_ServerConfig_Msg";
    public static readonly ChatField[] Fid2Field = new[] {
        new ChatField("a", "robot", ChatFieldKind.Custom, "Chat_RobotConfig", 1, 0, 0),
        new ChatField("b", "redpack", ChatFieldKind.Custom, "Chat_RedpackConfig", 1, 0, 0),
    };
    public Chat_RobotConfig robot = new Chat_RobotConfig();
    public Chat_RedpackConfig redpack = new Chat_RedpackConfig();
    public override int msg_id => MsgID;

    public override string GetMsgName() => LuaClass;

    public override ChatField[] Fields => Fid2Field;

    protected internal override void WriteFields(JsonObject o)
    {
        o.Add("a", robot.EncodeToJson());
        o.Add("b", redpack.EncodeToJson());
    }

    protected internal override void ReadFields(JsonObject j)
    {
        // Each config is decoded in place, so a message with only one key updates that config and
        // leaves the other untouched.
        if (j.TryGet("a", out var _a) && _a is not null)
        {
            robot.DecodeFromJson(ChatCodec.AsObject(_a, "robot"));
        }
        if (j.TryGet("b", out var _b) && _b is not null)
        {
            redpack.DecodeFromJson(ChatCodec.AsObject(_b, "redpack"));
        }
    }

    protected internal override void VerifyLengths()
    {
        robot.VerifyFieldLength();
        redpack.VerifyFieldLength();
    }
}
