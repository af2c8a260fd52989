/*
 * Whether a sound clip was resolved, is not in the install, or is deferred.
 */
namespace Clone.Runtime
{
    public enum SoundClipStatus
    {
        Resolved = 0,
        NotInInstall = 1,
        Deferred = 2,
    }
}
