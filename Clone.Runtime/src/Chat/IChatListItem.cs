/*
 * Refreshes one chat list entry from a model passed as a plain object.
 */
namespace Clone.Runtime.Chat
{
    public interface IChatListItem
    {
        void UpdateFromModel(object model);
    }
}
