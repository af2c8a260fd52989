namespace Clone.Core.Net.Messages
{
    /// <summary>
    /// SitDownResDef.cResult; anything but SitDownSuccess is a failed sit-down.
    /// </summary>
    public enum SitDownResult
    {
        SitDownSuccess = 0,
    }
}
