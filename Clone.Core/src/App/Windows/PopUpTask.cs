/*
 * Holds the data for queued pop-ups: a window name with its pre-show routine and show function, a
 * mutable result holder, and a wait description of one of three kinds.
 */
using System;

namespace Clone.Core.App.Windows
{
    public sealed class PopPreResult
    {
        /// <summary>
        /// Because this is a reference type, whoever receives it can set Value and the holder sees
        /// the change.
        /// </summary>
        public bool Value;
    }

    public sealed class PopUpItem
    {
        public string Window { get; }

        public PopPreRoutine PreShow { get; }

        public Func<string, bool?> Show { get; }

        public PopUpItem(string window, PopPreRoutine preShow, Func<string, bool?> show)
        {
            Window = window;
            PreShow = preShow;
            Show = show;
        }
    }

    public sealed class PopWait
    {
        internal readonly Func<bool> Until;

        internal readonly float Seconds;

        internal readonly bool IsSeconds;

        /// <summary>
        /// IsSeconds is true only for ForSeconds. NextFrame and ForCondition differ only in whether
        /// Until is null, so ForCondition(null) produces the same value as NextFrame.
        /// </summary>
        private PopWait(Func<bool> until, float seconds, bool isSeconds)
        {
            Until = until;
            Seconds = seconds;
            IsSeconds = isSeconds;
        }

        public static PopWait ForCondition(Func<bool> predicate)
        {
            return new PopWait(predicate, 0f, false);
        }

        public static PopWait ForSeconds(float seconds)
        {
            return new PopWait(null, seconds, true);
        }

        public static PopWait NextFrame()
        {
            return new PopWait(null, 0f, false);
        }
    }
}
