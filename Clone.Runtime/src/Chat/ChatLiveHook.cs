using System;
using Clone.Core.Chat.Client;

namespace Clone.Runtime.Chat
{
    /// <summary>
    /// Where the live client hands the chat its TCP transport. Filled like <see cref="LiveClientHook"/>:
    /// the live client's Register sets <see cref="Factory"/>, so this assembly needs no reference to it.
    /// </summary>
    public static class ChatLiveHook
    {
        /// <summary>Makes the live chat transport factory; null while no live client is registered.</summary>
        public static Func<IChatTransportFactory> Factory;

        /// <summary>
        /// Loads the live client (its Register fills this hook along with LiveClientHook) when nothing is
        /// set yet; null when there is no live client, and the chat then refuses to connect.
        /// </summary>
        public static Func<IChatTransportFactory> Resolve()
        {
            if (Factory == null) LiveClientHook.Resolve();
            return Factory;
        }
    }
}
