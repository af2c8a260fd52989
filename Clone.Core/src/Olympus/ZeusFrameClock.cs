using System;

namespace Clone.Core.Olympus
{
    /// <summary>
    /// Turns frame times into 60 Hz steps: a frame longer than one step carries the surplus,
    /// and once the carry reaches whole steps the frame runs them as extra steps.
    /// </summary>
    public sealed class ZeusFrameClock
    {
        public const double Unit = 1.0 / 60.0;
        /// <summary>
        /// Keeps the part of long frames that has not yet been turned into steps.
        /// </summary>
        double _more;                          // carried surplus time

        public void Reset() => _more = 0;

        /// <summary>
        /// Steps to run for a frame of the given length; at least one.
        /// </summary>
        public int StepsForFrame(double deltaTime)
        {
            int n = 1;
            double more = deltaTime - Unit;
            // Frames shorter than one step add nothing and are never subtracted from the carry.
            if (more > 0) _more += more;
            double x = Math.Floor(_more / Unit);
            if (x > 0)
            {
                _more -= Unit * x;
                // For example a 0.05 s frame carries 2/60 s and runs 3 steps.
                n = 1 + (int)x;
            }
            return n;
        }
    }
}
