using System;
using Clone.Core.Net.CmdIO;
using Clone.Core.Net.Layers;
using Clone.Core.Net.Messages;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// The cmd pipeline of the land/server_game socket: the GameCommon layer's messages land in a
    /// queue that <see cref="GameCommonConnection"/> drains each frame, and a kick from the game
    /// session is noted. The socket itself is the live TCP client's: the live client assembly
    /// sets <see cref="IOFactory"/> and <see cref="IOPump"/>. Until it does, the plug has no
    /// socket: Open and Pump do nothing and no cmd lands.
    /// </summary>
    public sealed class GameCommonPlug
    {
        /// <summary>
        /// Builds the socket for a plug over its handle table, for the plug's user, clock, frame
        /// counter and reconnect flag. Set by the live client (Clone.Runtime.Live).
        /// </summary>
        public static Func<GameCommonPlug, HandleTable, ICmdIO> IOFactory { get; set; }

        /// <summary>Reads what landed on a socket <see cref="IOFactory"/> built; returns the cmds handled.</summary>
        public static Func<ICmdIO, int> IOPump { get; set; }

        private readonly HandleTable mHandles = new HandleTable("game-common");
        // The landed cmds, regular and instant; nothing runs them but TryNext's caller.
        private readonly CmdQueue mCmds = new CmdQueue();
        private ICmdIO mIO;

        /// <param name="time">Seconds of game time, the socket's clock.</param>
        /// <param name="frame">The frame counter, from which the socket reports the frame rate.</param>
        /// <param name="forceNotReconnect">True for a fresh login rather than a reconnect to a table.</param>
        /// <param name="userId">The player the socket logs in as.</param>
        public GameCommonPlug(Func<float> time, Func<int> frame, bool forceNotReconnect, int userId)
        {
            Time = time;
            Frame = frame;
            ForceNotReconnect = forceNotReconnect;
            UserId = userId;
            mHandles.RegLayer(new CmdIOLayerGameCommon(mCmds));
            mHandles.RegLayer(new CmdIOLayerGameSession(mCmds, null, OnKick));
        }

        public Func<float> Time { get; }
        public Func<int> Frame { get; }
        public bool ForceNotReconnect { get; }
        public int UserId { get; }

        /// <summary>Builds the socket on first use and starts it.</summary>
        public void Open()
        {
            if (mIO == null && IOFactory != null)
            {
                mIO = IOFactory(this, mHandles);
            }
            mIO?.StartIO();
        }

        /// <summary>Stops the socket; cmds from the closed connection are dropped.</summary>
        public void Close()
        {
            mIO?.StopIO();
            mCmds.Clear();
        }

        public int Pump() => mIO != null && IOPump != null ? IOPump(mIO) : 0;

        /// <summary>The next landed cmd, instant ones first; false once none is waiting.</summary>
        public bool TryNext(out ICmd cmd)
        {
            return mCmds.TryTakeInstant(out cmd) || mCmds.TryTake(out cmd);
        }

        private static void OnKick(CommonClientResDef msg)
        {
            CloneApp.Note("game socket: the server closed it (code " + msg.iErrorID + ")");
        }
    }
}
