using System;
using System.Collections.Generic;
using Clone.Core.Net.Wire;
namespace Clone.Core.Net.CmdIO
{
    /// <summary>HANDLE_PAIR (BaseNetMsgHandle.lua): MsgID + msg factory + callback; .Instant
    /// on the cmd pairs means the command goes through the instant queue.</summary>
    public sealed class HandlePair
    {
        public Type MsgClass { get; }
        public ushort MsgId { get; }
        public string LuaClass { get; }
        public Func<NetMsg> New { get; }
        public MsgHandle Handle { get; }
        /// <summary>Command name for the two-phase msg→cmd dispatch (null = direct handle).</summary>
        public string CmdName { get; }
        /// <summary>Command ran instantly (ExecuteInstant path).</summary>
        public bool Instant { get; }
        internal HandlePair(Type msgClass, ushort msgId, string luaClass, Func<NetMsg> create, MsgHandle handle, string cmdName, bool instant)
        { MsgClass = msgClass; MsgId = msgId; LuaClass = luaClass; New = create; Handle = handle; CmdName = cmdName; Instant = instant; }
    }

    /// <summary>HANDLE_LAYER packer (BaseHandleLayer.lua).</summary>
    public sealed class HandlePacker
    {
        private readonly List<HandlePair> _list;
        private readonly CmdQueue _cmds;
        private readonly ICmdFactory _factory;

        internal HandlePacker(List<HandlePair> list, CmdQueue cmds, ICmdFactory factory)
        { _list = list; _cmds = cmds; _factory = factory; }

        /// <summary>Direct handle: the callback runs on the message, no command is created.</summary>
        public void Handle<T>(MsgHandle handle) where T : NetMsg, new()
        {
            var proto = new T();
            // The prototype instance exists only to read the ID and name; New builds a fresh
            // message for each decode.
            _list.Add(new HandlePair(typeof(T), proto.WireMsgId, proto.WireName, () => new T(), handle, null, false));
        }

        /// <summary>Cmd-layer packer: msg → factory cmd → queue; isInst → ExecuteInstant.</summary>
        public void Cmd<T>(string cmdName, bool isInst = false) where T : NetMsg, new()
        {
            var proto = new T();
            var cmds = _cmds;
            var factory = _factory;
            // The queue and factory are captured at packing time, so later changes to the layer do
            // not reach this callback.
            MsgHandle callback = msg =>
            {
                var cmd = factory.Create(cmdName, msg);
                // A factory may return null to drop the message without queuing anything.
                if (cmd == null) return;
                // OnCreate runs before the command is enqueued, so an instant command is already
                // set up when it runs.
                cmd.OnCreate();
                if (isInst) cmds.AddInstant(cmd); else cmds.Add(cmd);
            };
            _list.Add(new HandlePair(typeof(T), proto.WireMsgId, proto.WireName, () => new T(), callback, cmdName, isInst));
        }
    }

    /// <summary>BaseCmdIOLayer (BaseCmdIOLayer.lua).</summary>
    public abstract class CmdIOLayer
    {
        private List<HandlePair> _list;

        /// <summary>OnFillHandleList — the layer's subscription declaration.</summary>
        protected abstract void OnFillHandleList(HandlePacker packer);

        protected CmdIOLayer(CmdQueue cmds, ICmdFactory factory = null)
        {
            Cmds = cmds ?? throw new ArgumentNullException(nameof(cmds));
            // With no factory given, the default wraps each message in a MsgCmd.
            Factory = factory ?? MsgCmdFactory.Instance;
        }

        public CmdQueue Cmds { get; }
        public ICmdFactory Factory { get; }

        /// <summary>GetHandleList (lazily fills once, like the lua HandleList cache).</summary>
        public IReadOnlyList<HandlePair> GetHandleList()
        {
            // The list is filled only once; OnFillHandleList must not depend on state that changes
            // after the first call.
            if (_list != null) return _list;
            _list = new List<HandlePair>();
            OnFillHandleList(new HandlePacker(_list, Cmds, Factory));
            return _list;
        }
    }

    /// <summary>Message-ID table of the handle pairs registered from one or more layers.</summary>
    public sealed class HandleTable : IMsgClassMap
    {
        private readonly Dictionary<ushort, HandlePair> _byId = new Dictionary<ushort, HandlePair>();
        public HandleTable(string name) => MapName = name;
        public string MapName { get; }

        /// <summary>
        /// The indexer overwrites, so a duplicate message ID silently replaces the earlier pair.
        /// </summary>
        public void RegHandle(HandlePair pair) => _byId[pair.MsgId] = pair;

        public void RegLayer(CmdIOLayer layer)
        {
            foreach (var p in layer.GetHandleList()) RegHandle(p);
        }

        public HandlePair Get(ushort msgId) => _byId.TryGetValue(msgId, out var p) ? p : null;

        /// <summary>Create an instance by message ID (used by the codec when decoding).</summary>
        public NetMsg Create(ushort msgId)
        {
            var p = Get(msgId);
            // An unknown message ID returns null rather than throwing; the caller must handle
            // that.
            return p != null ? p.New() : null;
        }

        public int Count => _byId.Count;
    }
}
