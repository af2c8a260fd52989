using System;
using System.Collections.Generic;
using System.Diagnostics;
using Clone.Core.Net.CmdIO;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Mock
{
    /// <summary>
    /// The in-process twin of the live TCP IO: a client's CmdIOLayer joined to an IMockGameServer.
    /// Both directions go through the game wire: a sent message is framed and decoded with the
    /// server's request map before OnRequest sees it, and a push is framed when pushed and decoded
    /// with the client's handle table when Pump delivers it, once its delay has passed.
    /// </summary>
    public sealed class MockCmdIO : ICmdIO
    {
        private readonly HandleTable _handles;
        private readonly IMockGameServer _server;
        private readonly Func<double> _clock;
        private readonly Link _link;
        // Pushes in delivery order: by due time, then by push order.
        private readonly List<Pending> _pending = new List<Pending>();

        public MockCmdIO(CmdIOLayer layer, IMockGameServer server, int userId, Func<double> clock = null)
            : this(TableOf(layer), server, userId, clock)
        {
        }

        public MockCmdIO(HandleTable handles, IMockGameServer server, int userId, Func<double> clock = null)
        {
            _handles = handles ?? throw new ArgumentNullException("handles");
            _server = server ?? throw new ArgumentNullException("server");
            if (clock == null)
            {
                Stopwatch watch = Stopwatch.StartNew();
                clock = () => watch.Elapsed.TotalSeconds;
            }
            _clock = clock;
            _link = new Link(this, userId);
        }

        public bool IsOpen { get; private set; }

        /// <summary>Added to the delay of every push made while it is set.</summary>
        public double ExtraLatencySeconds { get; set; }

        /// <summary>Sent messages the server's request map does not know; they never reach it.</summary>
        public int Unanswered { get; private set; }

        /// <summary>Pushes the client's handle table does not know; they are dropped.</summary>
        public int Skipped { get; private set; }

        /// <summary>Opens the link; the server hears OnOpen. An open link is reopened.</summary>
        public void StartIO()
        {
            StopIO();
            IsOpen = true;
            _server.OnOpen(_link);
        }

        /// <summary>Closes the link; pushes not yet delivered are dropped.</summary>
        public void StopIO()
        {
            IsOpen = false;
            _pending.Clear();
        }

        public void RetryIO()
        {
            StartIO();
        }

        /// <summary>False when the link is closed; the server answers, if at all, through pushes.</summary>
        public bool Send(NetMsg msg)
        {
            if (msg == null) throw new ArgumentNullException("msg");
            if (!IsOpen) return false;
            NetMsg request;
            try
            {
                request = GameWire.DecodeFrame(GameWire.Frame(msg), _server.Requests);
            }
            catch (UnknownMessageException)
            {
                Unanswered++;
                return true;
            }
            _server.OnRequest(request, _link);
            return true;
        }

        /// <summary>Delivers every push that is due; the number handled.</summary>
        public int Pump()
        {
            double now = _clock();
            int n = 0;
            while (IsOpen && _pending.Count > 0 && _pending[0].Due <= now)
            {
                byte[] frame = _pending[0].Frame;
                _pending.RemoveAt(0);
                ushort id = GameWire.PeekMsgId(frame, GameWire.FrameHeaderSize, frame.Length - GameWire.FrameHeaderSize);
                HandlePair pair = _handles.Get(id);
                if (pair == null)
                {
                    Skipped++;
                    continue;
                }
                NetMsg msg = GameWire.DecodeFrame(frame, _handles);
                pair.Handle(msg);
                n++;
            }
            return n;
        }

        private void Push(NetMsg msg, double delaySeconds)
        {
            if (msg == null) throw new ArgumentNullException("msg");
            // Framed now, so a server that reuses the message afterwards cannot change what lands.
            var p = new Pending { Due = _clock() + delaySeconds + ExtraLatencySeconds, Frame = GameWire.Frame(msg) };
            int at = _pending.Count;
            while (at > 0 && _pending[at - 1].Due > p.Due) at--;
            _pending.Insert(at, p);
        }

        private static HandleTable TableOf(CmdIOLayer layer)
        {
            if (layer == null) throw new ArgumentNullException("layer");
            var table = new HandleTable("mock");
            table.RegLayer(layer);
            return table;
        }

        private struct Pending
        {
            public double Due;
            public byte[] Frame;
        }

        private sealed class Link : IMockServerLink
        {
            private readonly MockCmdIO _io;

            public Link(MockCmdIO io, int userId)
            {
                _io = io;
                UserId = userId;
            }

            public int UserId { get; }

            public double Now { get { return _io._clock(); } }

            public void Push(NetMsg msg, double delaySeconds = 0d)
            {
                _io.Push(msg, delaySeconds);
            }
        }
    }
}
