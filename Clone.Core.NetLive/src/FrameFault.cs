namespace Clone.Core.Net.Live
{
    /// <summary>Why a received frame header was refused.</summary>
    public enum FrameFault
    {
        None = 0,
        /// <summary>
        /// The header did not start with the expected marker.
        /// </summary>
        BadMagic = 1,
        LengthAboveCap = 2,
        LengthBelowFloor = 3
    }
}
