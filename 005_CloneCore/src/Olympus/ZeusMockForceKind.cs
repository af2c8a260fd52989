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
    }
}
