namespace Clone.Core.Olympus
{
    /// <summary>
    /// Reel geometry and speed constants.
    /// </summary>
    public static class ZeusReelPhysics
    {
        public const double IconSpace = 101;            // distance between two slots
        public const double IconMinY = -303.5;          // the floor icons fall to
        public const double ThunderY = 151.5;           // thunder cue distance

        public const double BoundSpeed = 3.03;          // bounce-back speed per step
        public const double ThunderEarlyY = 404;        // early thunder cue distance
        /// <summary>
        /// Bounce depth is ten steps of bounce-back speed, so the rise from the bound to rest takes
        /// about 10 steps.
        /// </summary>
        public const double BounceDepth = 30.299999999999997; // i.e. 3.03*10

        public const double SpeedA = 48, SpeedB = 8, SpeedC = 2.4;
        public const double FillDownNextColumnSpaces = 3;
        public const double FillOffsetNextColumnSpaces = 1;
        public const int FillOffsetFirstSpawnSpaces = 6;

        /// <summary>
        /// Slot 0 rests one space above the floor: -303.5 + 101 = -202.5; slot 4 rests at 201.5.
        /// </summary>
        public static double RestY(int slot) => IconMinY + IconSpace * (slot + 1);
        public static double BoundY(int slot) => RestY(slot) - BounceDepth;
        /// <summary>
        /// Fill-down spawns sit five spaces above the rest heights, so slot 0 starts at 302.5.
        /// </summary>
        public static double FillDownSpawnY(int slot) => IconMinY + IconSpace * (slot + 5 + 1);
        public static double InitialSpeed(int slot) => SpeedA - slot * SpeedB;
    }
}
