using System;
using Clone.Core.Net.Messages;

namespace Clone.Core.App.Engagement
{
    /// <summary>
    ///     The daily-rewards state the lobby keeps for its whole life, so the badge is right before the screen is ever
    ///     opened and a push arriving with no screen up still lands somewhere. Changed is how the badge is redrawn.
    /// </summary>
    public sealed class DailyRewardsModel
    {
        /// <summary>
        /// One instance for the lobby's whole life, so a push with no screen open still updates it.
        /// </summary>
        public static readonly DailyRewardsModel Shared = new DailyRewardsModel();

        /// <summary>
        ///     The current state, or null before the first one arrives.
        /// </summary>
        public DailyRewardsState State
        {
            get;
            private set;
        }

        /// <summary>
        ///     Pushes that moved the state.
        /// </summary>
        public int PushesApplied
        {
            get;
            private set;
        }

        public event Action Changed;

        /// <summary>
        ///     Fires when a task first completes, once per task.
        /// </summary>
        public event Action<DailyTask> TaskCompleted;

        public void Set(DailyRewardsState state)
        {
            // Replacing the state does not reset PushesApplied; only Reset does.
            State = state;
            Action handler = Changed;
            if (handler != null)
                handler();
        }

        public void Reset()
        {
            State = null;
            PushesApplied = 0;
            Action handler = Changed;
            if (handler != null)
                handler();
        }

        /// <summary>
        ///     The task-update handler: applies a daily-rewards push to the current state and says so.
        /// </summary>
        public bool OnTaskUpdate(UserTaskUpdateMsgDef msg)
        {
            if (msg == null)
                throw new ArgumentNullException("msg");

            // The message fields are narrowed to int without a check.
            return OnTaskUpdate((int)msg.usTaskType, (int)msg.usTaskId, msg.llUpdateProgress);
        }

        /// <summary>
        ///     Applies a daily-rewards push: true when it changed anything and Changed has been raised.
        /// </summary>
        public bool OnTaskUpdate(int taskType, int taskId, long progress)
        {
            if (State == null || !State.Enabled)
                return false;

            // Read before the push is applied, so TaskCompleted fires only on the change from not
            // done to done.
            bool wasDone = State.TaskById(taskId) != null && State.TaskById(taskId).Done;
            if (!State.ApplyTaskPush(taskType, taskId, progress))
                return false;

            PushesApplied++;
            DailyTask task = State.TaskById(taskId);
            // Changed is raised before TaskCompleted, so handlers of the latter see the updated
            // state.
            Action handler = Changed;
            if (handler != null)
                handler();

            Action<DailyTask> done = TaskCompleted;
            if (!wasDone && task != null && task.Done && done != null)
                done(task);

            return true;
        }
    }
}
