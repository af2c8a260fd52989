/*
 * Holds two command queues: a FIFO of regular commands that callers pull one at a time, and a list
 * of instant commands pushed to InstantRunner as soon as they are added. A single Paused flag
 * blocks both. Resuming flushes the instant list at once, while regular commands wait for the next
 * TryTake.
 */
using System;
using System.Collections.Generic;
namespace Clone.Core.Net.CmdIO
{
    /// <summary>NetIoMgr.lua CmdQueue: FIFO + instant cmds (run on enqueue unless paused,
    /// and on resume) + queue-wide Pause. The app sets InstantRunner.</summary>
    public sealed class CmdQueue
    {
        private readonly Queue<ICmd> _cmds = new Queue<ICmd>();
        private readonly List<ICmd> _instant = new List<ICmd>();

        /// <summary>Executes instant commands.</summary>
        public Action<ICmd> InstantRunner { get; set; }

        public bool Paused { get; private set; }
        public int Count => _cmds.Count;
        public int InstantCount => _instant.Count;

        public void Add(ICmd cmd)
        {
            // Null is rejected here, but AddInstant ignores null without throwing.
            if (cmd == null) throw new ArgumentNullException(nameof(cmd));
            _cmds.Enqueue(cmd);
        }

        public void AddInstant(ICmd cmd)
        {
            if (cmd == null) return;
            _instant.Add(cmd);
            // If the queue is paused or no runner is set, the command stays in the list until
            // PauseAll(false) or TryTakeInstant picks it up.
            ExecuteInstant();
        }

        public void PauseAll(bool b)
        {
            Paused = b;
            // Only instant commands run on resume; regular ones are still taken one per TryTake.
            if (!b) ExecuteInstant();
        }

        public void Clear()
        {
            _instant.Clear();
            _cmds.Clear();
        }

        /// <summary>NetIoMgr.Tick's gate: one regular cmd unless paused.</summary>
        public bool TryTake(out ICmd cmd)
        {
            cmd = null;
            // A pause returns false even when commands are waiting, and leaves them queued.
            if (Paused || _cmds.Count == 0) return false;
            cmd = _cmds.Dequeue();
            return true;
        }

        public bool TryTakeInstant(out ICmd cmd)
        {
            cmd = null;
            if (Paused || _instant.Count == 0) return false;
            cmd = _instant[0];
            _instant.RemoveAt(0);
            return true;
        }

        private void ExecuteInstant()
        {
            if (Paused || InstantRunner == null || _instant.Count == 0) return;
            // The runner may call AddInstant again. Iterating a copy and clearing the list first
            // avoids changing the list during foreach, and nested additions are run by their own
            // call.
            var snapshot = _instant.ToArray();
            _instant.Clear();
            foreach (var c in snapshot) InstantRunner(c);
        }
    }
}
