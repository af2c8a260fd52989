/*
 * Services a live session draws on: the HTTP backend, the wallet view, URL building, applying
 * balances, and resolving a center server. It also creates, polls and releases Olympus plugs.
 */
using System.Collections.Generic;

namespace Clone.Runtime
{
    public interface ILiveClient
    {
        Clone.Core.App.Backend.IHttpBackend Backend { get; }
        Clone.Core.App.Wallet.IWalletView Wallet { get; }
        string BuildUrl(string path, IList<KeyValuePair<string, string>> query);
        void ApplyBalances(long gold, long diamond, long safeGold, long goldScale);
        bool TryResolveCenter(string serverIp, int serverPort, out string host, out int port, out string why);
        Clone.Core.Net.Olympus.IZeusPlug CreateOlympusPlug(string centerHost, int centerPort, int userId, string token);
        /// <summary>
        /// Unlike CreateOlympusPlug, this one also takes a game host and port, for a reconnect.
        /// </summary>
        Clone.Core.Net.Olympus.IZeusPlug CreateOlympusReconnectPlug(string centerHost, int centerPort, string gameHost, int gamePort, int userId, string token);
        string PollNetError(Clone.Core.Net.Olympus.IZeusPlug plug);
        void Release(Clone.Core.Net.Olympus.IZeusPlug plug);
    }
}
