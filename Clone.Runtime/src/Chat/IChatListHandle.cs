/*
 * Callbacks a chat list gets for its scroll position and for a released pull.
 */
namespace Clone.Runtime.Chat
{
    public interface IChatListHandle
    {
        void OnScrollPositionChanged(double normalizedPosition);
        void OnPullReleased(double pulled);
    }
}
