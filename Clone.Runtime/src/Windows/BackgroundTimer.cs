using System;

namespace Clone.Runtime.Windows {
    /// <summary>
    /// Stamps the moment the app went to the background and reports how many seconds it was away
    /// when it comes back.
    /// </summary>
    public sealed class BackgroundTimer {
        private DateTime mPausedAtUtc;
        private bool mPaused;

        /// <summary>Stamp the moment the app went away.</summary>
        public void Paused() {
            mPausedAtUtc = DateTime.UtcNow;
            mPaused = true;
        }

        /// <summary>Seconds the app was away, and disarms. 0 when it was never armed.</summary>
        public double Resumed() {
            if (!mPaused) { return 0; }
            mPaused = false;
            return (DateTime.UtcNow - mPausedAtUtc).TotalSeconds;
        }
    }
}
