namespace Clone.Core.Olympus
{
    /// <summary>
    /// Frame-rate pacing: 60 fps normally, 30 fps when saving power.
    /// </summary>
    public static class ZeusFramePacing
    {
        public const int NormalFps = 60;

        /// <summary>The low-battery frame rate.</summary>
        public const int PowerSavingFps = 30;
        public const int VSyncCount = 0;
        /// <summary>
        /// Longest frame time in seconds the frame loop is meant to accept.
        /// </summary>
        public const double MaximumAllowedTimestep = 0.3333;

        /// <summary>
        /// Whether the performance preference asks for power saving: an unset value (0) counts
        /// as 2, and 2 means normal power.
        /// </summary>
        public static bool IsPowerSaving(int performanceBoolPref) =>
            (performanceBoolPref == 0 ? 2 : performanceBoolPref) != 2;

        /// <summary>
        /// The target frame rate for the given power mode.
        /// </summary>
        public static int TargetFps(bool powerSaving) =>
            powerSaving ? PowerSavingFps : NormalFps;

        /// <summary>
        /// Power saving is forced only when the player made no choice and the device is on low battery.
        /// </summary>
        public static bool ServerForcesPowerSaving(bool playerChose, bool openLowBattery) =>
            !playerChose && openLowBattery;
    }
}
