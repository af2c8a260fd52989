namespace Clone.Core.Olympus
{
    public enum ZeusMockForceKind
    {
        /// <summary>
        /// None is zero, so a default-initialised value forces nothing.
        /// </summary>
        None = 0,
        BigWin = 1,
        FreeSpins = 2,
        /// <summary>Three scatters on the last board: one short of the free game.</summary>
        ThreeScatters = 3,
    }
}
