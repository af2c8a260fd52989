/*
 * Wraps an incoming message in a named command. The factory creates one command per message and is
 * shared through a single instance.
 */
using Clone.Core.Net.Wire;
namespace Clone.Core.Net.CmdIO
{
    /// <summary>BaseCmd (BaseCmd.lua).</summary>
    public sealed class MsgCmd : ICmd
    {
        public MsgCmd(string name, NetMsg msg) { Name = name; Msg = msg; }
        public string Name { get; }
        public NetMsg Msg { get; }
        public void OnCreate() { }
        /// <summary>
        /// Prints as name and wire name, for example "SitDownCmd(SitDownResDef)", or the name
        /// followed by "(null)" when there is no message.
        /// </summary>
        public override string ToString() => $"{Name}({(Msg == null ? "null" : Msg.WireName)})";
    }

    /// <summary>Default command factory: wraps each message in a named <see cref="MsgCmd"/>.</summary>
    public sealed class MsgCmdFactory : ICmdFactory
    {
        /// <summary>
        /// Holds no state, so one shared instance serves every layer that passes no factory of its
        /// own.
        /// </summary>
        public static readonly MsgCmdFactory Instance = new MsgCmdFactory();
        public ICmd Create(string cmdName, NetMsg msg) => new MsgCmd(cmdName, msg);
    }
}
