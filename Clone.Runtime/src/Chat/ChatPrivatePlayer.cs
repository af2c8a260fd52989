namespace Clone.Runtime.Chat
{
    /// <summary>The model of one row of the private page's player list: the partner's user id.</summary>
    public sealed class ChatPrivatePlayer
    {
        public long id;
    }
}
