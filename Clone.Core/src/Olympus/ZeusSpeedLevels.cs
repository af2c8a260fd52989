namespace Clone.Core.Olympus
{
    /// <summary>
    /// The playback speed levels the speed button cycles through, with their time scales and labels.
    /// </summary>
    public static class ZeusSpeedLevels
    {
        public const int Normal = 0;
        public const int One = 1;
        public const int Two = 2;
        public const int Three = 3;
        public const int Four = 4;
        public const int Five = 5;
        public const int Six = 6;
        public const int Seven = 7;

        /// <summary>There is no level past it: from here a press goes to normal.</summary>
        public const int Tail = Seven;

        /// <summary>Every multiplier, including Normal's 1.</summary>
        static readonly double[] TimeScales = { 1, 1.5, 2, 2.5, 3, 3.5, 4, 5 };

        /// <summary>The text the button shows for a level.</summary>
        static readonly string[] Labels = { "1", "1.5", "2", "4", "8", "16", "32", "64" };

        /// <summary>
        /// No range check; a level outside 0 to 7 throws.
        /// </summary>
        public static double TimeScale(int level) => TimeScales[level];

        public static string Label(int level) => "x" + Labels[level];

        /// <summary>The next level a press moves to: past the last level the cycle wraps back
        /// to normal; the result is checked against the player's maximum.</summary>
        public static int Next(int current, int? vipMaxLevel)
        {
            int next = current + 1;
            if (next > Tail) next = Normal;
            return Validate(next, vipMaxLevel);
        }

        /// <summary>Normal when the player has no maximum or the level is above it;
        /// otherwise the level itself.</summary>
        public static int Validate(int level, int? vipMaxLevel)
        {
            // With no maximum known every level falls back to normal.
            if (vipMaxLevel is not { } max) return Normal;
            // A level above the player's maximum resets to normal rather than capping at the
            // maximum.
            return level <= max ? level : Normal;
        }

        /// <summary>For auto-spin: a level below <paramref name="atLeast"/> moves on by one press;
        /// any other level stays.</summary>
        public static int SpeedUpForAutoSpin(int current, int atLeast, int? vipMaxLevel) =>
            current < atLeast ? Next(current, vipMaxLevel) : current;
    }
}
