/*
 * Keeps the latest values from two kinds of server push, VIP experience and daily task progress,
 * and raises an event for each accepted update. Route claims a message exactly when it is one of
 * the two types that Handles checks for. Reset clears the stored values and the ignored count but
 * keeps event subscribers.
 */
using System;
using System.Collections.Generic;
using Clone.Core.Net.CmdIO;
using Clone.Core.Net.Messages;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Olympus
{
    public sealed class GameSocketPushes
    {
        public const int DailyTaskType = 3;

        private readonly Dictionary<int, long> _daily = new Dictionary<int, long>();

        public GameSocketPushes()
        {
        }

        /// <summary>
        /// One process-wide instance; instances made with the constructor keep their own separate
        /// state.
        /// </summary>
        public static GameSocketPushes Shared { get; } = new GameSocketPushes();

        public long? PlayVipExp { get; private set; }

        public IReadOnlyDictionary<int, long> DailyTaskProgress => _daily;

        public int Ignored { get; private set; }

        public event Action<long?, long> PlayVipExpPushed;

        public event Action<int, long> DailyTaskProgressed;

        public void Reset()
        {
            PlayVipExp = null;
            _daily.Clear();
            Ignored = 0;
        }

        public static bool Handles(NetMsg msg)
        {
            return msg is PlayVipDataNoticeDef || msg is UserTaskUpdateMsgDef;
        }

        public bool Route(NetMsg msg)
        {
            if (msg is PlayVipDataNoticeDef notice)
            {
                // The event receives the old value, which is null before the first push, together
                // with the new one.
                var previous = PlayVipExp;
                PlayVipExp = notice.llExp;
                var push = PlayVipExpPushed;
                if (push != null)
                {
                    push(previous, notice.llExp);
                }

                return true;
            }

            if (msg is UserTaskUpdateMsgDef task)
            {
                // Task updates of other types are counted and still reported as handled.
                if (task.usTaskType != DailyTaskType)
                {
                    Ignored++;
                    return true;
                }

                // The latest progress for a task id replaces any earlier one, and the event fires
                // only after the dictionary holds the new value.
                _daily[task.usTaskId] = task.llUpdateProgress;
                var progressed = DailyTaskProgressed;
                if (progressed != null)
                {
                    progressed(task.usTaskId, task.llUpdateProgress);
                }

                return true;
            }

            return false;
        }

        public bool Route(ICmd cmd)
        {
            return cmd != null && Route(cmd.Msg);
        }
    }
}
